// Stand-in for Unity's Input (headless player): no keyboard or touches; a Player.Click makes the left button go down and up in the next frame.
namespace UnityEngine
{
    public static class Input
    {
        static bool pendingClick, clickThisFrame;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && clickThisFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && clickThisFrame; }
        public static bool GetMouseButton(int button) { return button == 0 && clickThisFrame; }

        internal static void Click(Vector3 position) { pendingClick = true; mousePosition = position; }
        internal static void BeginFrame() { clickThisFrame = pendingClick; pendingClick = false; }
        internal static void EndFrame() { clickThisFrame = false; }
        internal static void Reset() { pendingClick = clickThisFrame = false; mousePosition = Vector3.zero; }
    }
}
