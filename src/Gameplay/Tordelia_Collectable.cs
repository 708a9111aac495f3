/*
 * Awards score on trigger contact: when another collider enters this object's trigger and its
 * object carries a score component, the configured score is added there and OnCollected is raised.
 * Init fills the rigidbody and collider references when they are not assigned.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using Tordelia.Engine;

namespace Tordelia.Framework.Gameplay
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(Collider))]
    public class Tordelia_Collectable : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Properties
        {
            /// <summary>
            /// Passed unchanged to AddScore; zero or negative values are not filtered here.
            /// </summary>
            public int score = 0;
        }
        [Serializable]
        public class Components
        {
            public Rigidbody rigidbody;
            public Collider collider;
        }
        [Serializable]
        public class Events
        {
            public UnityEvent OnCollected;
        }
        public Properties properties = new Properties();
        public Components component = new Components();
        public Events events = new Events();

        /// <summary>
        /// Unity calls this only when one of the two colliders is a trigger. Nothing here disables
        /// or removes the collectable, so each new entry adds the score again.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            // The score component must sit on the same object as the entering collider, not on a
            // parent.
            if(other.gameObject.GetComponent<Tordelia_ScoreComponent>())
            {
                other.gameObject.GetComponent<Tordelia_ScoreComponent>().AddScore(properties.score);
                events.OnCollected.Invoke();
            }
        }
        protected override void Init()
        {
            base.Init();
            if(!component.rigidbody && GetComponent<Rigidbody>())
            {
                component.rigidbody = GetComponent<Rigidbody>();
            }
            else if(!component.rigidbody && !GetComponent<Rigidbody>())
            {
                component.rigidbody = new Rigidbody();
            }
            if (!component.collider && GetComponent<Collider>())
            {
                component.collider = GetComponent<Collider>();
            }
            else if (!component.collider && !GetComponent<Collider>())
            {
                component.collider = new BoxCollider();
            }
        }
    }
}
