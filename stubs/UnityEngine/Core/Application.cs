// Stand-in for Unity's Application (headless player): level loading through registered scene builders, platform facts, data path, quit flag.
using System.IO;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        English = 10
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        internal static string s_LoadedLevelName = "";
        internal static bool s_QuitRequested;
        static string persistent;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string version { get; set; } = "1.0";

        public static string persistentDataPath
        {
            get { return persistent ?? (persistent = Path.Combine(Path.GetTempPath(), "headless-player")); }
            internal set { persistent = value; }
        }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static void Quit() { s_QuitRequested = true; }
    }
}
