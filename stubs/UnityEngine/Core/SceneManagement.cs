// Stand-in for the Unity engine: UnityEngine.SceneManagement. A load takes effect at the end of
// the frame with the builder registered through Standin.Engine.RegisterScene.
using Standin;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name;

        public string name
        {
            get { return m_name; }
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Runtime.RequestSceneLoad(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { m_name = Runtime.ActiveScene };
        }
    }
}
