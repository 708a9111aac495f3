/*
 * Reports keyboard and button input as events and counts presses. Each Update, InputEvents raises
 * OnKeyDown and logs the key when any key went down this frame, and raises OnKeyHeld while any key
 * is held, so the first frame of a press raises both. GetKeycode works out which key by scanning
 * every KeyCode value, and it is called anew for each use. The counts live in the transient
 * dictionary, which GetKeyLog hands out directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using Tordelia.Engine;

namespace Tordelia.Framework.Input
{
     [RequireComponent(typeof(Tordelia_InputComponent))]
    public class Tordelia_InputTracker : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Properties
        {
            public bool debugMode = false;
        }
        [Serializable]
        public class Transients
        {
            /// <summary>
            /// Total of logged presses across all keys; it is a uint, so it wraps past its maximum.
            /// </summary>
            public uint keyCounter;
            /// <summary>
            /// Per-key press counts; a key is added only when it is first logged.
            /// </summary>
            public Dictionary<KeyCode, uint> keyLog = new Dictionary<KeyCode, uint>();
        }
        [Serializable]
        public class Components
        {
            public Tordelia_InputComponent input;
        }
        [Serializable]
        public class Events
        {
            public UnityEvent<KeyCode> OnKeyDown;
            public UnityEvent<KeyCode> OnKeyHeld;
            public UnityEvent<KeyCode> OnKeyUp;
        }
        public Tordelia_InputTracker.Properties properties = new Tordelia_InputTracker.Properties();
        public Tordelia_InputTracker.Transients transient = new Tordelia_InputTracker.Transients();
        public Tordelia_InputTracker.Components component = new Tordelia_InputTracker.Components();
        public Tordelia_InputTracker.Events events = new Tordelia_InputTracker.Events();
        protected override void Update()
        {
           
            base.Update();
            InputEvents();
            if (properties.debugMode)
            {
                DebugInput();
            }
        }

        private void InputEvents()
        {
            if(UnityEngine.Input.anyKeyDown)
            {
                // With several keys going down in one frame, only the first in KeyCode order is
                // reported and logged.
                events.OnKeyDown.Invoke(GetKeycode());
                LogKey(GetKeycode());
            }
            if (UnityEngine.Input.anyKey)
            {
                events.OnKeyHeld.Invoke(GetKeycode());
            }
        }

        /// <summary>
        /// Keys pressed this frame win over keys that are only held; with neither, KeyCode.None is
        /// returned. Each call walks the whole KeyCode enumeration.
        /// </summary>
        private KeyCode GetKeycode()
        {
            if (UnityEngine.Input.anyKeyDown)
            {
                foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
                {
                    if (UnityEngine.Input.GetKeyDown(code))
                    {
                        return code;
                    }
                }
            }
            if (UnityEngine.Input.anyKey)
            {
                foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
                {
                    if (UnityEngine.Input.GetKey(code))
                    {
                        return code;
                    }
                }
            }
            return KeyCode.None;
        }
        private KeyCode LogKey(KeyCode key)
        {
            if (transient.keyLog.ContainsKey(key))
            {
                // Example: the first logged press of Space adds Space with 1, and a second press
                // makes it 2, while keyCounter rises by one each time.
                transient.keyLog[key] += 1;
            }
            else
            {
                transient.keyLog.Add(key, 1);
            }
            transient.keyCounter += 1;
            return key;
        }
        private void DebugInput()
        {
            if(UnityEngine.Input.anyKeyDown)
            {
                Debug.Log(GetKeycode().ToString());
            }
        }
        /// <summary>
        /// The live dictionary is returned, not a copy, so callers see later counts and their edits
        /// change the log.
        /// </summary>
        public Dictionary<KeyCode, uint> GetKeyLog()
        {
            return transient.keyLog;
        }
        protected override void Init()
        {
            base.Init();
            if(!component.input && GetComponent<Tordelia_InputComponent>())
            {
                component.input = GetComponent<Tordelia_InputComponent>();
            }
            else if(!component.input && !GetComponent<Tordelia_InputComponent>())
            {
                // A missing input component is constructed with new rather than fetched or added
                // to the object.
                component.input = new Tordelia_InputComponent();
            }
        }
    }
}
