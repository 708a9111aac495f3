/*
 * Spawns note objects at a start point under this UI, gives each a linear speed from the
 * conductor's beat interval, and keeps them in a tracking list. Hit checks use that list:
 * Get_NearestNote finds the note closest to the hit point, and Get_PayloadFromDistance turns that
 * distance into a text, colour and duration payload. Notes stay tracked until ClearNote removes
 * them.
 */
using System.Collections.Generic;
using Tordelia.Engine;
using Tordelia.Framework.Audio;
using Tordelia.Framework.Locomotion;
using UnityEngine;

namespace Tordelia.Framework.UI
{
    public class Tordelia_Rhythm_UI : Tordelia_MonoBehaviour
    {
        #region Properties
        /// <summary>
        /// All Settings For This Class
        /// </summary>
        [System.Serializable]
        public class Properties
        {
            public GameObject notePrefab;
            public Transform noteStartPoint;
            public Transform noteHitPoint;
            public GameObject guidePrefab;
            public float speedMultiplier = 1000.0f;
            public List<Payload> payloads = new List<Payload>();

            [System.Serializable]
            public class Payload
            {
                public string text;
                public Color colour;
                public float duration;
                /// <summary>
                /// Upper bound in world units; a payload is chosen when the measured distance is
                /// strictly below it.
                /// </summary>
                public float triggerDistance;
            }
        }
        /// <summary>
        /// All Non-Saveable Fields Here
        /// </summary>
        [System.Serializable]
        public class Transients
        {
            /// <summary>
            /// Every live note from MakeNote, in spawn order; entries leave only through ClearNote.
            /// </summary>
            public List<GameObject> notes = new List<GameObject>();

        }
        /// <summary>
        /// All Children Components
        /// </summary>
        [System.Serializable]
        public class Components
        {
        }
        /// <summary>
        /// All Events To Be Broadcast
        /// </summary>
        [System.Serializable]
        public class Events
        {
        }
        #endregion

        #region Globals
        public Properties properties = new Properties();
        public Transients transient = new Transients();
        public Components component = new Components();
        public Events events = new Events();
        #endregion

        #region Core Method(s)
        /// <summary>
        /// Initializes the instance.
        /// </summary>
        protected override void Init()
        {
            base.Init();
        }
        protected override void Awake()
        {
            base.Awake();
        }
        #endregion

        #region Utility Method(s)
        protected override void Update()
        {
            base.Update();
        }
       
        
        public void MakeNote()
        {
            GameObject note = GameObject.Instantiate(properties.notePrefab);
            note.transform.position = properties.noteStartPoint.position;
            // SetParent keeps the world position by default, so the note stays at the start point
            // after reparenting.
            note.transform.SetParent(this.transform);
            // Speed scales with the beat interval. Example: interval 0.5 with multiplier 1000
            // gives speed 500. The prefab must carry Tordelia_LinearMotionComponent, and the
            // conductor instance must exist.
            note.GetComponent<Tordelia_LinearMotionComponent>().Set_Speed(Tordelia_ConductorComponent.instance.transient.interval * properties.speedMultiplier);
            // Once listed, the note is a candidate for Get_NearestNote until it is cleared.
            transient.notes.Add(note);
        }
        /// <summary>
        /// Clear Note From 
        /// Transients From UI
        /// </summary>
        public void ClearNote(GameObject note)
        {
            // Only stops tracking; the GameObject itself is not destroyed here, and a note that is
            // not listed is ignored.
            if (transient.notes.Contains(note))
            {
                transient.notes.Remove(note);
            }
        }
     

        /// <summary>
        /// Get Nearest Note From A Hit Point
        /// </summary>
        public GameObject Get_NearestNote()
        {
            // Stays null when no notes are tracked, so callers must handle a null result.
            GameObject nearestNote = null;
            foreach (GameObject note in transient.notes)
            {
                if (nearestNote == null)
                {
                    nearestNote = note;
                }
                else
                {
                    float distance = Get_ObjectDistanceFromHitPoint(nearestNote);
                    float compare = Get_ObjectDistanceFromHitPoint(note);
                    // Strictly less, so on equal distances the earlier-spawned note wins.
                    if (compare < distance)
                    {
                        nearestNote = note;
                    }
                }
            }
            return nearestNote;
        }
        /// <summary>
        /// Get Distance From Hit Point
        /// </summary>
        public float Get_ObjectDistanceFromHitPoint( GameObject @object)
        {
            // Straight-line world-space distance, so offsets on any axis count, not just along the
            // note's path.
            return Vector3.Distance(@object.transform.position, properties.noteHitPoint.position);
        }
        /// <summary>
        /// Retrieve A Payload Via Reference
        /// </summary>
        public Properties.Payload Get_Payload(int REF)
        {
            // REF must be a valid index, or the list indexer throws.
            return properties.payloads[REF];
        }

        public Properties.Payload Get_PayloadFromDistance( float distance)
        {
            // Fallback when no threshold matches; an empty payload list throws here.
            Properties.Payload payload = properties.payloads[0];
            // Scans in list order and the last match wins. Example: thresholds 100, 50, 20 with
            // distance 30 match 100 and 50, so the 50 payload is returned; distance 150 matches
            // none and returns the first payload.
            foreach (Properties.Payload p in properties.payloads)
            {
                if( distance < p.triggerDistance)
                {
                    payload = p;
                }
            }
            return payload;
        }
        #endregion

    }
}
