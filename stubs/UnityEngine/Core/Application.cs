// Stand-in for Unity's Application (headless player): level loading through registered scene builders, platform facts, data path, quit flag.
using System.IO;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        internal static string s_LoadedLevelName = "";
        internal static bool s_QuitRequested;
        static string persistent;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string version { get; set; } = "1.0";
        public static string bundleIdentifier { get; set; } = "com.headless.game";
        public static string identifier { get { return bundleIdentifier; } }
        public static bool runInBackground { get; set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath { get { return System.AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string persistentDataPath
        {
            get { return persistent ?? (persistent = Path.Combine(Path.GetTempPath(), "headless-player")); }
            internal set { persistent = value; }
        }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { s_QuitRequested = true; }
    }
}
