/*
 * Fills a TextMeshPro dropdown with the screen's supported resolutions during Init and applies the
 * one picked; dropdown indices match the cached resolutions array one to one, so Set_Resolution
 * needs Init to have run first.
 */
using Tordelia.Engine;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Tordelia.Framework.UI.Menu
{
    [RequireComponent(typeof(TMP_Dropdown))]
    public class Tordelia_ResolutionHandler : Tordelia_MonoBehaviour
    {
        public TMP_Dropdown resolutionDropdown;

        Resolution[] resolutions;

        void AddResolutionsToDropdown()
        {
            resolutions = Screen.resolutions;

            resolutionDropdown.ClearOptions();

            List<string> resolutionOptions = new List<string>();

            int currentResolutionIndex = 0;

            for (int i = 0; i < resolutions.Length; i++)
            {
                string option = resolutions[i].width + " x " + resolutions[i].height;

                resolutionOptions.Add(option);

                // Resolutions differing only in refresh rate share a label; the loop keeps the
                // last match, so the dropdown selects that entry, and if none match index 0 stays.
                if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
                {
                    currentResolutionIndex = i;
                }
            }

            resolutionDropdown.AddOptions(resolutionOptions);

            resolutionDropdown.value = currentResolutionIndex;

            resolutionDropdown.RefreshShownValue();
        }

        /// <summary>
        /// Index comes from the dropdown's value, so option 2 maps to resolutions[2].
        /// </summary>
        public void Set_Resolution(int Index)
        {
            var resolution = resolutions[Index];

            Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        }

        protected override void Init()
        {
            base.Init();

            if (resolutionDropdown == null)
            { resolutionDropdown = GetComponent<TMP_Dropdown>(); }

            AddResolutionsToDropdown();
        }
    }
}
