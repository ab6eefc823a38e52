// Stand-in for Unity's UnityEngine.SceneManagement (one scene holds every object; scene names only).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        static Scene s_Active = new Scene("Main");
        public static Scene GetActiveScene() => s_Active;
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.name == null) return false;
            s_Active = scene;
            return true;
        }
    }
}
