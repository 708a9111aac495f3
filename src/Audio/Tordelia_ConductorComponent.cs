/*
 * Keeps a music track's beat grid in step with its AudioSource and raises events on each bar and
 * on smaller subdivisions of it. Set_TrackData turns the track's BPM and time signature into one
 * period per subdivision and loads the clip settings. Each Update then runs Timer, which adds the
 * audio time played since the last frame to all six timers, and BeatHandler, which fires an event
 * when a timer reaches its period. The instance that registers first becomes the static instance
 * and plays the first playlist entry; a later one only loads that entry.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using Tordelia.Framework.Data;

namespace Tordelia.Framework.Audio
{
#pragma warning disable 0219, 0414, 0162
    [RequireComponent(typeof(AudioSource))]
    public class Tordelia_ConductorComponent : Engine.Tordelia_MonoBehaviour
    {
        /// <summary>
        /// Set by the first component to run Init; a later one is destroyed in Init and leaves this
        /// unchanged.
        /// </summary>
        public static Tordelia_ConductorComponent instance { get; private set; }

        [Serializable]
        public class Properties
        {
            /// <summary>
            /// Seconds per minute, used to turn beats per minute into seconds per beat.
            /// </summary>
            public const int SECONDS = 60;

            public bool bLoop;
            /// <summary>
            /// Init loads the first entry of this array.
            /// </summary>
            public Tordelia_MusicData[] playlist;
        }
        public Properties properties = new Properties();

        [Serializable]
        public class Transients
        {
            [Serializable]
            public struct Signature
            {
                /// <summary>
                /// Seconds of track audio gathered since this subdivision last fired; BeatHandler
                /// keeps any leftover past the period.
                /// </summary>
                public float timer;
                /// <summary>
                /// Length in seconds of one period of this subdivision, set by Set_TrackData.
                /// </summary>
                public float tempo;

                public Signature(float newTime = 0, float newTempo = 0)
                {
                    timer = newTime;
                    tempo = newTempo;
                }
            }

            public Signature full;
            public Signature half;
            public Signature quarter;
            public Signature eighth;
            public Signature triplet;
            public Signature hextuplet;

            /// <summary>
            /// Seconds per beat, 60 / BPM.
            /// </summary>
            public float interval;
            /// <summary>
            /// Counts bars, as it rises only when the full timer fires.
            /// </summary>
            public uint beatTotal;
            public float trackTotalTime;
            public float trackTimeLastFrame;
            public float trackDeltaTime;

            public Tordelia_MusicData currentTrackData;
        }
        public Transients transient = new Transients();

        [Serializable]
        public class Components
        {
            public AudioMixer audioMixer;
            public AudioSource audioSource = new AudioSource();
        }
        public Components component = new Components();

        [Serializable]
        public class Events
        {
            public UnityEvent OnBeat_Bar;
            public UnityEvent OnBeat_Half;
            public UnityEvent OnBeat_Quarter;
            public UnityEvent OnBeat_Eighth;
            public UnityEvent OnBeat_Third;
            public UnityEvent OnBeat_Sixth;

            public UnityEvent OnTrackStart;
            public UnityEvent OnTrackEnd;
        }
        public Events events = new Events();

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Update()
        {
            base.Update();

            Timer();
            BeatHandler();
        }

        /// <summary>
        /// Delta is taken from audioSource.time, so a paused clip adds nothing; a seek back, a loop
        /// restart or a new track adds nothing either, rather than pulling every timer back.
        /// </summary>
        private void Timer()
        {
            transient.trackTotalTime = Get_CurrentTrackTimePlayed();
            // Clamped at zero: when the time jumps back from 30.0 to 0.2, the delta is 0 rather
            // than -29.8.
            transient.trackDeltaTime = Mathf.Max(0f, component.audioSource.time - transient.trackTimeLastFrame);
            transient.trackTimeLastFrame = component.audioSource.time;

            transient.full.timer += transient.trackDeltaTime;
            transient.half.timer += transient.trackDeltaTime;
            transient.quarter.timer += transient.trackDeltaTime;
            transient.eighth.timer += transient.trackDeltaTime;
            transient.triplet.timer += transient.trackDeltaTime;
            transient.hextuplet.timer += transient.trackDeltaTime;
        }

        private void BeatHandler()
        {
            // Each subdivision fires at most once per frame. The period is subtracted rather than
            // the timer zeroed, so the overshoot is kept: a timer at 0.52 against a 0.5 period
            // carries 0.02 into the next period, and beats do not drift.
            if (transient.full.timer >= transient.full.tempo)
            {
                transient.full.timer -= transient.full.tempo;
                transient.beatTotal++;

                events.OnBeat_Bar.Invoke();
            }

            if (transient.half.timer >= transient.half.tempo)
            {
                transient.half.timer -= transient.half.tempo;

                events.OnBeat_Half.Invoke();
            }

            if (transient.quarter.timer >= transient.quarter.tempo)
            {
                transient.quarter.timer -= transient.quarter.tempo;

                events.OnBeat_Quarter.Invoke();
            }

            if (transient.eighth.timer >= transient.eighth.tempo)
            {
                transient.eighth.timer -= transient.eighth.tempo;

                events.OnBeat_Eighth.Invoke();
            }

            if (transient.triplet.timer >= transient.triplet.tempo)
            {
                transient.triplet.timer -= transient.triplet.tempo;

                events.OnBeat_Third.Invoke();
            }

            if (transient.hextuplet.timer >= transient.hextuplet.tempo)
            {
                transient.hextuplet.timer -= transient.hextuplet.tempo;

                events.OnBeat_Sixth.Invoke();
            }
        }

        public void Set_TrackData(Tordelia_MusicData newTrackData)
        {
            transient.currentTrackData = newTrackData;
            // With 120 BPM the interval is 60 / 120 = 0.5 s per beat.
            transient.interval = Properties.SECONDS / (float)transient.currentTrackData.properties.BPM;

            // Periods scale the interval by timeSignature.x. At 0.5 s and 4, the bar is 2.0 s, the
            // half 1.0 s, the quarter 0.5 s, the eighth 0.25 s, the triplet about 0.667 s and the
            // hextuplet about 0.333 s.
            transient.full.tempo = transient.interval * transient.currentTrackData.properties.timeSignature.x;
            transient.half.tempo = transient.interval * (transient.currentTrackData.properties.timeSignature.x / 2.0f);
            transient.quarter.tempo = transient.interval * (transient.currentTrackData.properties.timeSignature.x / 4.0f);
            transient.eighth.tempo = transient.interval * (transient.currentTrackData.properties.timeSignature.x / 8.0f);
            transient.triplet.tempo = transient.interval * (transient.currentTrackData.properties.timeSignature.x / 3.0f);
            transient.hextuplet.tempo = transient.interval * (transient.currentTrackData.properties.timeSignature.x / 6.0f);

            // Clip, volume, pitch and pan are copied from the same data, so the timer periods and
            // the playing clip match.
            Set_AudioSourceParams(newTrackData);
        }

        public void Set_AudioSourceParams(Tordelia_MusicData newTrackData)
        {
            component.audioSource.clip = newTrackData.properties.track;
            component.audioSource.volume = newTrackData.properties.volume;
            component.audioSource.pitch = newTrackData.properties.pitch;
            component.audioSource.panStereo = newTrackData.properties.pan;
        }

        public float Get_CurrentTrackTimePlayed()
        {
            // Converts the sample position to seconds: 88200 samples at 44100 Hz is 2.0 s. Needs
            // currentTrackData and its track to be set.
            return (float)component.audioSource.timeSamples / transient.currentTrackData.properties.track.frequency;
        }

        protected override void Init()
        {
            base.Init();

            // FIELD INITIALIZATION
            {
                if (instance != null && instance != this)
                {
                    // Only this component is destroyed, not its GameObject.
                    Destroy(this);
                }
                else
                {
                    instance = this;
                }

                // An AudioSource assigned in the inspector is kept; otherwise the one required on
                // this GameObject is used.
                if (!component.audioSource && GetComponent<AudioSource>())
                {
                    component.audioSource = GetComponent<AudioSource>();
                }

                // Requires at least one playlist entry. A duplicate loads the first entry but does
                // not play it, so the music is not doubled.
                Set_TrackData(properties.playlist[0]);
                // Play is called after Set_TrackData, so the new clip is already assigned.
                if (instance == this)
                {
                    component.audioSource.Play();
                }
            }
        }
    }
}
