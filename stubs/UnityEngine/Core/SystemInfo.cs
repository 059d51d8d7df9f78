// Stand-in for Unity's SystemInfo (headless player): facts about the machine the player runs on.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string deviceModel { get { return "Headless PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
    }
}
