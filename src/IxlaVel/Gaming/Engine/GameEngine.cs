using System.Collections;
using UnityEngine;

namespace IxlaVel.Gaming.Engine
{
    public static class GameEngine
    {
        // The input layer the game is on: only buttons of this layer react.
        public static string CurrentLayer = string.Empty;

        // Set by SFX while the application is paused; the menus pause their own sounds meanwhile.
        public static bool IsSFXPaused;

        public static IEnumerator Wait(float seconds)
        {
            yield return new WaitForSeconds(seconds);
        }

        public static bool IsInternetConnection()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        // The first length characters (the whole string when shorter).
        public static string Left(this string text, int length)
        {
            return text.Length <= length ? text : text.Substring(0, length);
        }
    }
}
