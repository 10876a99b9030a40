// Stand-in for Unity's scene manager: scenes are templates the host registered by name.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Always additive: the scene's root is instantiated at the end of the frame, keeping the
        /// scene's name. An unknown scene is logged as an error.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.mPendingScenes.Add(sceneName);
        }
    }
}
