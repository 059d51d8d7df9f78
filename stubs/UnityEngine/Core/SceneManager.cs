// Stand-in for Unity's SceneManagement (headless player): LoadScene by name and the active scene's name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get { return Application.loadedLevelName; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
        public static Scene GetActiveScene() { return new Scene(); }
    }
}
