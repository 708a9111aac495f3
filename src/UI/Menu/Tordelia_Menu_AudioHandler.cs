/*
 * Sets volumes on four AudioMixer exposed parameters whose names are held in public strings, so UI
 * sliders can call the setters directly.
 */
using Tordelia.Engine;
using UnityEngine;
using UnityEngine.Audio;

namespace Tordelia.Framework.UI.Menu
{
    public class Tordelia_Menu_AudioHandler : Tordelia_MonoBehaviour
    {
        public AudioMixer audioMixer;

        public string MASTER = "[MASTER] Volume";
        public string SFX = "[SFX] Volume";
        public string VOX = "[VOX] Volume";
        public string BGM = "[BGM] Volume";

        public void Set_MasterBusVolume(float newVolume) 
        { 
            // AudioMixer.SetFloat returns false for a name not exposed on the mixer; the result is
            // dropped here, so a wrong name does nothing.
            audioMixer.SetFloat(MASTER, newVolume);
        }
        public void Set_SFXBusVolume(float newVolume) 
        { 
            audioMixer.SetFloat(SFX, newVolume);
        }
        public void Set_VOXBusVolume(float newVolume) 
        {  
            audioMixer.SetFloat(VOX, newVolume);
        }
        public void Set_BGMBusVolume(float newVolume) 
        { 
            audioMixer.SetFloat(BGM, newVolume);
        }
        /// <summary>
        /// Renaming takes effect on the next volume call only; no value is moved to the new
        /// parameter.
        /// </summary>
        public void Set_MasterBusName(string name)
        {
            MASTER = name;
        }
        public void Set_SFXBusName(string name)
        {
            SFX = name;
        }
        public void Set_VOXBusName(string name)
        {
            VOX = name;
        }
        public void Set_BGMBusName(string name)
        {
            BGM = name;
        }
    }
}
