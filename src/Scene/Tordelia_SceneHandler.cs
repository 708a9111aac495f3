/*
 * Exposes scene loading, async loading and restarting as public instance methods that forward to
 * the static application manager; methods of this shape can be picked as UnityEvent targets in the
 * inspector.
 */
using Tordelia.Engine;

namespace Tordelia.Framework.Scene
{
    public class Tordelia_SceneHandler : Tordelia_MonoBehaviour
    {
        /// <summary>
        /// buildIndex is the scene's index in the build settings.
        /// </summary>
        public void LoadScene(int buildIndex)
        {
            Tordelia_ApplicationManager.ForceLoadScene(buildIndex);
        }
        public void LoadSceneAsync(int buildIndex)
        {
            Tordelia_ApplicationManager.LoadSceneAsync(buildIndex);
        }
        public void ResetScene()
        {
            Tordelia_ApplicationManager.ForceRestartScene();
        }
    }
}
