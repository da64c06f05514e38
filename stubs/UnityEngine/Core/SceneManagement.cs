// Stand-in for UnityEngine.SceneManagement: scenes by name. The start program builds the one world there is,
// so any named scene can be looked up and made active.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static Scene GetSceneByName(string name)
        {
            return new Scene(name);
        }

        public static bool SetActiveScene(Scene scene)
        {
            return scene.name != null;
        }
    }
}
