// Stand-in for the ad networks (banners, interstitials, rewarded videos, cross-promotion icons):
// there is no ad inventory here, so nothing is ever shown and no video is available.
using System;

namespace Ads
{
    public static class AdNetwork
    {
        public static void ShowBanner(string variant, string position)
        {
            UnityEngine.Debug.Log("Ads: no banner for " + variant + " at " + position);
        }

        public static void HideBanner()
        {
        }

        // The game's screen (menu, store, game play), by which the networks time their ads
        public static void SetGameState(string state)
        {
            UnityEngine.Debug.Log("Ads: game state " + state);
        }

        public static void CacheInterstitial()
        {
            UnityEngine.Debug.Log("Ads: no interstitial to cache");
        }

        public static void ShowInterstitial(string variant)
        {
            UnityEngine.Debug.Log("Ads: no interstitial for " + variant);
        }

        public static bool IsMoreGamesAvailable()
        {
            return false;
        }

        public static bool IsVideoAvailable()
        {
            return false;
        }

        // Plays a rewarded video; the answer (watched to the end) comes back through onDone.
        public static void ShowVideo(string placement, Action<bool> onDone)
        {
            UnityEngine.Debug.Log("Ads: no video available for " + placement);
            if (onDone != null)
                onDone(false);
        }

        // Places a cross-promotion icon; false when there is none to show.
        public static bool ShowIcon(string placement)
        {
            return false;
        }
    }
}
