using UnityEngine;
using GarviZoTranslator;

// Shares a score through the platform's share sheet.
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
        Device.DeviceServices.NotAvailable("sharing (" + message + ")");
    }
}
