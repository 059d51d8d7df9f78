// Stand-in for Unity's Input (headless player): no keyboard or touches; a Player.Click makes the left button go down and up in the next frame.
namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324 }

    public static class Input
    {
        static bool pendingClick, clickThisFrame;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return 0; } }
        public static bool anyKeyDown { get { return clickThisFrame; } }
        public static bool anyKey { get { return clickThisFrame; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && clickThisFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && clickThisFrame; }
        public static bool GetMouseButton(int button) { return button == 0 && clickThisFrame; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKey(KeyCode key) { return false; }

        internal static void Click(Vector3 position) { pendingClick = true; mousePosition = position; }
        internal static void BeginFrame() { clickThisFrame = pendingClick; pendingClick = false; }
        internal static void EndFrame() { clickThisFrame = false; }
        internal static void Reset() { pendingClick = clickThisFrame = false; mousePosition = Vector3.zero; }
    }
}
