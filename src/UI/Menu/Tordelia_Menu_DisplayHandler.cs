/*
 * Applies display settings from UI controls: quality level by index, fullscreen on or off, and
 * VSync as one sync per vertical blank or none.
 */
using Tordelia.Engine;
using UnityEngine;

namespace Tordelia.Framework.UI.Menu
{
    public class Tordelia_Menu_DisplayHandler : Tordelia_MonoBehaviour
    {
        public void Set_Quality(int quality)
        {
            QualitySettings.SetQualityLevel(quality);
        }

        public void Set_Fullscreen(bool bFullscreen)
        {
            Screen.fullScreen = bFullscreen;
        }

        public void Set_VSync(bool bVSync)
        {
            QualitySettings.vSyncCount = (bVSync) ? 1 : 0;
        }
    }
}
