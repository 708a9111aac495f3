/*
 * Plays music from a list of clips through one AudioSource that survives scene loads. PlayTrack
 * clamps the requested index through Set_Selection, assigns that clip, starts it and reports it.
 * When a later scene brings another instance, Init passes that instance's selection to the kept
 * one and removes the newcomer, so the music carries on across scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Tordelia.Framework;
using Tordelia.Engine;

namespace Tordelia.Framework.Audio
{
#pragma warning disable 0219, 0414, 0162
    [RequireComponent(typeof(AudioSource))]
    public class Tordelia_MusicPlayer : Engine.Tordelia_MonoBehaviour
    {
        public static Tordelia_MusicPlayer instance { get; private set; }

        [Serializable]
        public class Properties
        {
            /// <summary>
            /// Index into trackList; Set_Selection keeps it within 0 to Count - 1.
            /// </summary>
            public int currentSelection;

            public List<AudioClip> trackList = new List<AudioClip>();
        }
        public Properties properties = new Properties();

        [Serializable]
        public class Components
        {
            public AudioSource audioSource;
        }
        public Components component = new Components();

        [Serializable]
        public class Events
        {
            public UnityEvent<int> OnSelectionChanged;
            public UnityEvent<AudioClip> OnPlayMusic;
        }
        public Events events = new Events();

        public void PlayTrack()
        {
            PlayTrack(properties.currentSelection);
        }

        public void PlayTrack(int selection)
        {
            Set_Selection(selection);
            // Reads the clamped currentSelection, not the raw argument, so an out-of-range request
            // plays the nearest end of the list.
            Set_AudioClip(properties.trackList[properties.currentSelection]);
            component.audioSource.Play();

            events.OnPlayMusic.Invoke(properties.trackList[properties.currentSelection]);
        }

        public void Set_AudioClip(AudioClip clip)
        {
            component.audioSource.clip = clip;
        }

        public void Set_Selection(int selection = 0)
        {
            // With three tracks, 7 becomes 2 and -1 becomes 0; the Max keeps the upper bound at 0
            // for an empty list.
            selection = Mathf.Clamp(selection, 0, Mathf.Max(properties.trackList.Count - 1, 0));
            properties.currentSelection = selection;

            events.OnSelectionChanged.Invoke(properties.currentSelection);
        }

        public int Get_Selection()
        {
            return properties.currentSelection;
        }

        protected override void Init()
        {
            base.Init();

            // FIELD INITIALIZATION
            {
                // Singleton
                if (instance != null && instance != this)
                {
                    // The kept player is restarted only when the new scene asks for a different
                    // track, so the same track plays on without a restart.
                    if(instance.Get_Selection() != Get_Selection())
                    {
                        instance.PlayTrack(Get_Selection());
                    }

                    // Only the component is destroyed; the GameObject and its AudioSource are not
                    // marked to persist, so they go with their scene.
                    Destroy(this);
                    // Returning stops the duplicate from registering itself to persist.
                    return;
                }
                else
                {
                    instance = this;
                }

                // Only the kept instance reaches here, so only its GameObject persists across
                // scene loads.
                DontDestroyOnLoad(gameObject);

                if(!component.audioSource && GetComponent<AudioSource>())
                {
                    component.audioSource = GetComponent<AudioSource>();
                }
                else if(!component.audioSource && !GetComponent<AudioSource>())
                {
                    component.audioSource = new AudioSource();
                }
            }
        }
    }
}
