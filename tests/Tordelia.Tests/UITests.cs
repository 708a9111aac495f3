/*
 * Checks that the menu handlers, the text system and the rhythm UI reach the engine state they
 * control. The audio, display and resolution tests call the handlers' setters and read the result
 * back from the mixer, QualitySettings or Screen. The text test compares the textbox type each
 * object reports. The rhythm test builds a conductor with a one-track playlist, spawns notes from
 * a prefab, and checks which note and payload the UI picks. Every object is built with Make and
 * configured before SetActive(true).
 */
using System.Collections.Generic;
using Tordelia.Framework.Audio;
using Tordelia.Framework.Data;
using Tordelia.Framework.Locomotion;
using Tordelia.Framework.UI;
using Tordelia.Framework.UI.Menu;
using Tordelia.Framework.UI.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Tordelia.Tests
{
    public class UITests : SceneTest
    {
        [Fact]
        public void AudioHandlerWritesEachBusToItsCurrentName()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_Menu_AudioHandler));
            Tordelia_Menu_AudioHandler handler = obj.GetComponent<Tordelia_Menu_AudioHandler>();
            AudioMixer mixer = handler.audioMixer = new AudioMixer();
            obj.SetActive(true);

            // Volumes are first written under the default bus names, then the buses are renamed
            // and written again.
            handler.Set_MasterBusVolume(-1f);
            handler.Set_SFXBusVolume(-2f);
            handler.Set_VOXBusVolume(-3f);
            handler.Set_BGMBusVolume(-4f);
            handler.Set_MasterBusName("Main");
            handler.Set_SFXBusName("Effects");
            handler.Set_VOXBusName("Voice");
            handler.Set_BGMBusName("Music");
            handler.Set_MasterBusVolume(1f);
            handler.Set_SFXBusVolume(2f);
            handler.Set_VOXBusVolume(3f);
            handler.Set_BGMBusVolume(4f);

            // All eight parameters must exist. Renaming a bus neither moves nor clears its earlier
            // value, and later setters write only to the current name.
            float[] values = new float[8];
            string[] names = { "[MASTER] Volume", "[SFX] Volume", "[VOX] Volume", "[BGM] Volume", "Main", "Effects", "Voice", "Music" };
            for (int i = 0; i < names.Length; i++)
            {
                Assert.True(mixer.GetFloat(names[i], out values[i]));
            }
            Assert.Equal(new[] { -1f, -2f, -3f, -4f, 1f, 2f, 3f, 4f }, values);
        }

        [Fact]
        public void DisplayHandlerReachesQualitySettingsAndScreen()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_Menu_DisplayHandler));
            obj.SetActive(true);
            Tordelia_Menu_DisplayHandler display = obj.GetComponent<Tordelia_Menu_DisplayHandler>();

            display.Set_Quality(2);
            display.Set_Fullscreen(false);
            display.Set_VSync(true);
            // Enabling VSync maps to a vSyncCount of 1; disabling it, checked next, maps to 0.
            Assert.Equal((2, false, 1), (QualitySettings.GetQualityLevel(), Screen.fullScreen, QualitySettings.vSyncCount));
            display.Set_VSync(false);
            Assert.Equal(0, QualitySettings.vSyncCount);
        }

        [Fact]
        public void ResolutionHandlerListsTheSizesAndSetsTheChosenOne()
        {
            // The screen is set before the handler is activated, so the dropdown starts on the
            // entry matching 1600 x 900, index 1.
            Screen.SetResolution(1600, 900, false);
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_ResolutionHandler));
            obj.SetActive(true);
            TMP_Dropdown dropdown = obj.GetComponent<TMP_Dropdown>();

            Assert.Equal(new[] { "1280 x 720", "1600 x 900", "1920 x 1080" }, dropdown.options);
            Assert.Equal((1, "1600 x 900"), (dropdown.value, dropdown.captionText));
            // Index 2 chooses 1920 x 1080, and the windowed mode set above is kept.
            obj.GetComponent<Tordelia_ResolutionHandler>().Set_Resolution(2);
            Assert.Equal((1920, 1080, false), (Screen.width, Screen.height, Screen.fullScreen));
        }

        [Fact]
        public void TextSystemTellsALegacyTextFromATextMeshPro()
        {
            GameObject legacy = Make(0, 0, 0, typeof(UnityEngine.UI.Text), typeof(Tordelia_UI_TextSystem_Base)), pro = Make(0, 0, 0, typeof(TextMeshProUGUI), typeof(Tordelia_UI_TextSystem_Base));
            // The legacy object is given the TMPro type on purpose. The Legacy result shows that
            // the reported type follows the attached text component.
            legacy.GetComponent<Tordelia_UI_TextSystem_Base>().textboxType = Tordelia_UI_TextSystem_Base.TextboxType.TMPro;
            legacy.SetActive(true);
            pro.SetActive(true);

            Assert.Equal(Tordelia_UI_TextSystem_Base.TextboxType.Legacy, legacy.GetComponent<Tordelia_UI_TextSystem_Base>().Get_TextboxType());
            Assert.Equal(Tordelia_UI_TextSystem_Base.TextboxType.TMPro, pro.GetComponent<Tordelia_UI_TextSystem_Base>().Get_TextboxType());
        }

        [Fact]
        public void RhythmUIMakesNotesOnTheBeatAndPicksTheNearestAndThePayload()
        {
            Tordelia_MusicData track = ScriptableObject.CreateInstance<Tordelia_MusicData>();
            // 44100 mono samples at 44100 Hz make a one-second clip.
            track.properties.track = AudioClip.Create("track", 44100, 1, 44100, false);
            GameObject conductor = Make(0, 0, 0, typeof(Tordelia_ConductorComponent));
            conductor.GetComponent<Tordelia_ConductorComponent>().properties.playlist = new[] { track };
            conductor.GetComponent<Tordelia_ConductorComponent>().component.audioSource = conductor.GetComponent<AudioSource>();
            conductor.SetActive(true);
            GameObject prefab = Make(0, 0, 0, typeof(Tordelia_LinearMotionComponent)), start = Make(0, 5, 0), hit = Make(0, -5, 0);
            prefab.GetComponent<Tordelia_LinearMotionComponent>().Set_Speed(7f);
            GameObject ui = Make(0, 0, 0, typeof(Tordelia_Rhythm_UI));
            Tordelia_Rhythm_UI rhythm = ui.GetComponent<Tordelia_Rhythm_UI>();
            rhythm.properties.notePrefab = prefab;
            rhythm.properties.noteStartPoint = start.transform;
            rhythm.properties.noteHitPoint = hit.transform;
            // Payload trigger distances are stored in decreasing order: 100, 50, 20.
            foreach (float distance in new[] { 100f, 50f, 20f })
            {
                rhythm.properties.payloads.Add(new Tordelia_Rhythm_UI.Properties.Payload { triggerDistance = distance });
            }
            ui.SetActive(true);

            rhythm.MakeNote();
            rhythm.MakeNote();
            GameObject first = rhythm.transient.notes[0], second = rhythm.transient.notes[1];
            Assert.Equal((new Vector3(0, 5, 0), ui.transform), (first.transform.position, first.transform.parent));
            // MakeNote sets the speed on the spawned copy, and the prefab keeps its 7.
            Assert.Equal(500f, first.GetComponent<Tordelia_LinearMotionComponent>().properties.speed);
            Assert.Equal(7f, prefab.GetComponent<Tordelia_LinearMotionComponent>().properties.speed);
            // At y -4 the second note is 1 unit from the hit point, while the first, at y 5, is 10
            // away. The expected result shows that nearness is measured from the hit point.
            second.transform.position = new Vector3(0, -4, 0);
            Assert.Same(second, rhythm.Get_NearestNote());
            // Once cleared, the second note is no longer a candidate.
            rhythm.ClearNote(second);
            Assert.Same(first, rhythm.Get_NearestNote());

            // 30 falls within the 100 and 50 triggers but not 20, and the 50 entry is expected.
            // 200 exceeds every trigger, and the first entry is expected.
            Assert.Same(rhythm.properties.payloads[1], rhythm.Get_PayloadFromDistance(30f));
            Assert.Same(rhythm.properties.payloads[0], rhythm.Get_PayloadFromDistance(200f));
        }
    }
}
