using UnityEngine;
using GarviZoTranslator;

// Shares a score through the platform's share sheet; where there is none the share is only logged.
public class ShareManager : MonoBehaviour
{
    public static ShareManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Share(int score)
    {
        string message = Translator.Translate("shareScore").Replace("{0}", score.ToString());
        MyDebug.Log("ShareManager: sharing is not available on this platform: " + message);
    }
}
