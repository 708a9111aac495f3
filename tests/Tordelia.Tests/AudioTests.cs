/*
 * Checks how the music player hands over from a duplicate and how the conductor counts beats.
 * Clips are made with AudioClip.Create at 44100 samples per second, so 44100 samples last one
 * second and 441000 last ten. Frames advance time and the AudioSources, and the beat counts are
 * checked against that time.
 */
using Tordelia.Framework.Audio;
using Tordelia.Framework.Data;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class AudioTests : SceneTest
    {
        /// <summary>
        /// Sets the wanted selection and appends the clips before the object is activated, so both
        /// are in place before any Awake or Start runs.
        /// </summary>
        static GameObject Player(int selection, AudioClip[] clips)
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_MusicPlayer));
            obj.GetComponent<Tordelia_MusicPlayer>().properties.currentSelection = selection;
            obj.GetComponent<Tordelia_MusicPlayer>().properties.trackList.AddRange(clips);
            return obj;
        }

        [Fact]
        public void MusicPlayerPlaysTheNearestTrackAndASecondPlayerHandsOverItsSelection()
        {
            AudioClip[] clips = { AudioClip.Create("a", 44100, 1, 44100, false), AudioClip.Create("b", 44100, 1, 44100, false) };
            GameObject first = Player(0, clips);
            first.SetActive(true);
            Tordelia_MusicPlayer player = first.GetComponent<Tordelia_MusicPlayer>();
            int selected = -1;
            AudioClip played = null;
            player.events.OnSelectionChanged.AddListener(v => selected = v);
            player.events.OnPlayMusic.AddListener(c => played = c);

            // Selection 5 lies past the two-track list. Index 1, the nearest valid track, is
            // expected to be selected and played.
            player.PlayTrack(5);

            AudioSource source = first.GetComponent<AudioSource>();
            Assert.Equal((1, clips[1]), (selected, played));
            Assert.True(source.isPlaying && source.clip == clips[1]);

            // A second player asking for track 0 is activated. After one frame the first player
            // has switched to track 0, and the second player's component is gone. instance still
            // refers to the first player.
            GameObject second = Player(0, clips);
            second.SetActive(true);
            Frames(1);

            Assert.Equal((0, clips[0]), (selected, played));
            Assert.Equal(clips[0], source.clip);
            Assert.Null(second.GetComponent<Tordelia_MusicPlayer>());
            Assert.Same(player, Tordelia_MusicPlayer.instance);
        }

        [Fact]
        public void ConductorBeatsBarsAndQuartersOfPlayedTimeAndADuplicatePlaysNothing()
        {
            Tordelia_MusicData track = ScriptableObject.CreateInstance<Tordelia_MusicData>();
            track.properties.track = AudioClip.Create("track", 44100 * 10, 1, 44100, false);
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_ConductorComponent)), duplicate = Make(0, 0, 0, typeof(Tordelia_ConductorComponent));
            Tordelia_ConductorComponent conductor = obj.GetComponent<Tordelia_ConductorComponent>();
            conductor.properties.playlist = duplicate.GetComponent<Tordelia_ConductorComponent>().properties.playlist = new[] { track };
            int bars = 0, quarters = 0;
            conductor.events.OnBeat_Bar.AddListener(() => bars++);
            conductor.events.OnBeat_Quarter.AddListener(() => quarters++);
            obj.SetActive(true);
            duplicate.SetActive(true);

            // Sixteen frames of 0.25 s make four seconds. Two bars and eight quarters over that
            // time means four quarters to a bar.
            Frames(16, 0.25f);

            Assert.Equal(2, bars);
            Assert.Equal(8, quarters);
            Assert.True(obj.GetComponent<AudioSource>().isPlaying);
            // Both conductors share the playlist, but only the first may start its AudioSource.
            Assert.False(duplicate.GetComponent<AudioSource>().isPlaying);

            // After Set_TrackData and a new Play, nine frames of 0.25 s (2.25 s) are expected to
            // add one bar and four quarters, bringing the totals to 3 and 12.
            conductor.Set_TrackData(track);
            obj.GetComponent<AudioSource>().Play();
            Frames(9, 0.25f);

            Assert.Equal(3, bars);
            Assert.Equal(12, quarters);
        }
    }
}
