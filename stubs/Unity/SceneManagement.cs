// Stand-in for UnityEngine.SceneManagement: the one scene the Player builds, whose root objects
// are the Host's.

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }

    public struct Scene
    {
        /// <summary>The root objects of the scene, in creation order.</summary>
        public GameObject[] GetRootGameObjects()
        {
            return Host.roots.ToArray();
        }
    }
}
