// Stand-in for the device's platform services (promo-code redeeming, store reviews, leaderboards, Facebook app
// invites, iCloud, ReplayKit, the share sheet): none is available here; each call says so in the log. A web page
// "opens" in the log.
namespace Device
{
    public static class DeviceServices
    {
        public static void NotAvailable(string service)
        {
            UnityEngine.Debug.Log("Device: " + service + " is not available");
        }

        public static bool OpenPage(string url)
        {
            UnityEngine.Debug.Log("Device: opened " + url);
            return true;
        }
    }
}
