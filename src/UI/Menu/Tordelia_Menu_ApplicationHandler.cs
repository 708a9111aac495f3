/*
 * Forwards menu button actions, starting at a given level number, quitting or opening a link, to
 * static Tordelia_ApplicationManager methods, passing arguments unchanged.
 */
using Tordelia.Engine;
using UnityEngine;

namespace Tordelia.Framework.UI.Menu
{
    public class Tordelia_Menu_ApplicationHandler : MonoBehaviour
    {
        public void PlayGame(int FirstLevel)
        {
            Tordelia_ApplicationManager.LoadSceneAsync(FirstLevel);
        }

        public void QuitGame()
        {
            Tordelia_ApplicationManager.QuitApplication();
        }

        public void LoadURL(string URL)
        {
            Tordelia_ApplicationManager.OpenURLPayload(URL);
        }
    }
}
