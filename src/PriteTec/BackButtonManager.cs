using UnityEngine;

// The device back button: locked while a screen must not be left (the board moving, the game-over animation).
public class BackButtonManager : MonoBehaviour
{
    public static BackButtonManager Instance;

    public bool IsLocked;

    private void Awake()
    {
        Instance = this;
    }

    public void Lock()
    {
        IsLocked = true;
    }

    public void LockFree()
    {
        IsLocked = false;
    }
}
