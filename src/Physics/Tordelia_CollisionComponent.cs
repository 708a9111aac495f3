/*
 * Relays each Unity physics message this object receives, for 3D and 2D collisions and triggers,
 * to a UnityEvent of the same name, so responses can be wired in the Inspector instead of in code.
 * Each callback just invokes its event with the Collision, Collision2D, Collider or Collider2D
 * that Unity passes, and the component keeps no state.
 */
using Tordelia.Engine;
using UnityEngine;
using UnityEngine.Events;

namespace Tordelia.Framework.Physics
{
    public class Tordelia_CollisionComponent : Tordelia_MonoBehaviour
    {
        /// <summary>
        /// Collision events carry contact data while trigger events carry only the other collider;
        /// the 2D variants fire only for 2D physics components.
        /// </summary>
        [System.Serializable]
        public class Events
        {
            public UnityEvent<Collision> OnCollisionEnter;
            public UnityEvent<Collision> OnCollisionStay;
            public UnityEvent<Collision> OnCollisionExit;

            public UnityEvent<Collision2D> OnCollisionEnter2D;
            public UnityEvent<Collision2D> OnCollisionStay2D;
            public UnityEvent<Collision2D> OnCollisionExit2D;

            public UnityEvent<Collider> OnTriggerEnter;
            public UnityEvent<Collider> OnTriggerStay;
            public UnityEvent<Collider> OnTriggerExit;

            public UnityEvent<Collider2D> OnTriggerEnter2D;
            public UnityEvent<Collider2D> OnTriggerStay2D;
            public UnityEvent<Collider2D> OnTriggerExit2D;
        }

        public Events events = new Events();

        /*
        Unity Collision Callbacks
        */
        private void OnCollisionEnter(Collision other)
        {
            // Unity calls these private methods by name, so renaming one stops its event from ever
            // firing.
            events.OnCollisionEnter.Invoke(other);
        }
        private void OnCollisionStay(Collision other)
        {
            events.OnCollisionStay.Invoke(other);
        }
        private void OnCollisionExit(Collision other)
        {
            events.OnCollisionExit.Invoke(other);
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            events.OnCollisionEnter2D.Invoke(other);
        }

        private void OnCollisionStay2D(Collision2D other)
        {
            events.OnCollisionStay2D.Invoke(other);
        }

        private void OnCollisionExit2D(Collision2D other)
        {
            events.OnCollisionExit2D.Invoke(other);
        }

        /// <summary>
        /// Trigger callbacks run only when one of the two colliders is marked as a trigger, so
        /// these events stay silent for solid contacts.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            events.OnTriggerEnter.Invoke(other);
        }

        private void OnTriggerStay(Collider other)
        {
            events.OnTriggerStay.Invoke(other);
        }

        private void OnTriggerExit(Collider other)
        {
            events.OnTriggerExit.Invoke(other);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            events.OnTriggerEnter2D.Invoke(other);
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            events.OnTriggerStay2D.Invoke(other);
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            events.OnTriggerExit2D.Invoke(other);
        }
    }
}
