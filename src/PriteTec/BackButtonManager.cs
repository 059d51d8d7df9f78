using UnityEngine;

// The device back button: locked while a screen must not be left (the board moving, the game-over animation).
public class BackButtonManager : MonoBehaviour
{
    public static BackButtonManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Lock()
    {
    }

    public void LockFree()
    {
    }
}
