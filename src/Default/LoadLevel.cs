using UnityEngine.SceneManagement;

namespace Default
{
    public static class LoadLevel
    {
        /// <summary>
        /// Loads the scene. This game has no loading screen, so showLoading changes nothing.
        /// </summary>
        public static void Show(string sceneName, bool showLoading)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
