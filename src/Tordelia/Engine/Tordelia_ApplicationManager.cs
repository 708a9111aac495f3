/*
 * Static helpers that wrap Unity's URL, quit and scene-loading calls, logging the first two and
 * clamping scene indices to the build list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tordelia.Engine
{
    public static class Tordelia_ApplicationManager
    {
        public static void OpenURLPayload(string CustomURL)
        {
            Debug.Log("Opening: " + CustomURL);

            if (CustomURL is not null)
            {
                Application.OpenURL(CustomURL);
            }
        }

        public static void QuitApplication()
        {
            Debug.Log("Closing Application...");
            Application.Quit();
        }

        /// <summary>
        /// An out-of-range index is clamped rather than rejected: with five scenes in the build, 9
        /// loads scene 4 and -2 loads scene 0. The returned load operation is discarded.
        /// </summary>
        public static void LoadSceneAsync(int buildIndex = 0)
        {
            buildIndex = Mathf.Clamp(buildIndex, 0, SceneManager.sceneCountInBuildSettings - 1);
            SceneManager.LoadSceneAsync(buildIndex);
        }

        public static void ForceLoadScene(int buildIndex = 0)
        {
            buildIndex = Mathf.Clamp(buildIndex, 0, SceneManager.sceneCountInBuildSettings - 1);
            SceneManager.LoadScene(buildIndex);
        }

        public static void ForceRestartScene()
        {
            // A scene not in the build settings reports build index -1, which the clamp turns into
            // scene 0.
            ForceLoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
