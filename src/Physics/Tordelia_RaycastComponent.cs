/*
 * Sweeps a sphere from this object's position along a direction given in its local space and
 * reports the result through UnityEvents, drawing a debug line in the hit or miss colour. Update
 * runs the sweep every frame only when properties.type is Update; otherwise callers invoke
 * AdvancedRaycast, which returns the RaycastHit, or BasicRaycast, which returns whether anything
 * was hit. The overloads taking a Vector3 replace properties.direction for that one call. All four
 * share castRadius, castRange and castLayers.
 */
using Tordelia.Engine;
using Tordelia.Framework.Types;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Tordelia.Framework.Physics
{
    public class Tordelia_RaycastComponent : Tordelia_MonoBehaviour
    {
        #region

        [System.Serializable]
        public class Properties
        {

            public Tordelia_ScriptCallbackType type;

            /// <summary>
            /// Only colliders on these layers can stop the sweep; an empty mask hits nothing.
            /// </summary>
            public LayerMask castLayers;

            public float castRadius = 1.0f;

            public float castRange = 1.0f;

            /// <summary>
            /// Local-space direction; TransformDirection turns it into world space on every cast,
            /// so it rotates with the object.
            /// </summary>
            public Vector3 direction = new Vector3(0.0f, 0.0f, 0.0f);

            public Color castHitColour = Color.green, castMissColour = Color.red;
        }

        #endregion 

        #region

        [System.Serializable]
        public class Events
        {
            public UnityEvent<RaycastHit> OnRaycastHitTarget;
            public UnityEvent<bool> OnRaycastHit;
        }

        #endregion
        //  Inspector
        public Properties properties = new Properties();
        public Events events = new Events();

        /// <summary>
        /// base.Update sits inside the check, so the base class's per-frame work also runs only
        /// when type is Update.
        /// </summary>
        protected override void Update()
        {
            if (properties.type == Tordelia_ScriptCallbackType.Update)
            {
                base.Update();

                AdvancedRaycast();
            }
        }

        public RaycastHit AdvancedRaycast()
        {
            RaycastHit hit;

            // SphereCast fills hit only when it returns true, and a collider the sphere already
            // overlaps at the start position is not reported.
            if (UnityEngine.Physics.SphereCast(transform.position,
                                               properties.castRadius,
                                               transform.TransformDirection(properties.direction),
                                               out hit,
                                               properties.castRange,
                                               properties.castLayers)
                                               )
            {
                // The drawn length is the direction's length times castRange: direction (0, 0, 2)
                // with castRange 1 draws 2 units forward, while the sweep itself covers castRange.
                Debug.DrawRay(transform.position, transform.TransformDirection(properties.direction) * properties.castRange, properties.castHitColour);

                // On a hit OnRaycastHitTarget fires before OnRaycastHit(true), so its listeners
                // run first.
                events.OnRaycastHitTarget.Invoke(hit);

                events.OnRaycastHit.Invoke(true);

                return hit;
            }
            else
            {
                events.OnRaycastHit.Invoke(false);

                Debug.DrawRay(transform.position, transform.TransformDirection(properties.direction) * properties.castRange, properties.castMissColour);

                return hit;
            }
        }

        /* Raycast with a custom raycast direction. */
        public RaycastHit AdvancedRaycast(Vector3 direction)
        {
            // Same sweep along the given local direction; on a hit only OnRaycastHitTarget fires,
            // on a miss OnRaycastHit(false).
            RaycastHit hit;

            if (UnityEngine.Physics.SphereCast(transform.position,
                                               properties.castRadius,
                                               transform.TransformDirection(direction),
                                               out hit,
                                               properties.castRange,
                                               properties.castLayers)
                                               )
            {
                Debug.DrawRay(transform.position, transform.TransformDirection(direction) * properties.castRange, properties.castHitColour);

                events.OnRaycastHitTarget.Invoke(hit);

                return hit;
            }
            else
            {
                events.OnRaycastHit.Invoke(false);

                Debug.DrawRay(transform.position, transform.TransformDirection(direction) * properties.castRange, properties.castMissColour);

                return hit;
            }
        }

        /// <summary>
        /// Same sweep and events as the parameterless AdvancedRaycast except that a hit raises only
        /// OnRaycastHitTarget and the result is reduced to true or false.
        /// </summary>
        public bool BasicRaycast()
        {
            RaycastHit hit;

            if (UnityEngine.Physics.SphereCast(transform.position,
                                               properties.castRadius,
                                               transform.TransformDirection(properties.direction),
                                               out hit,
                                               properties.castRange,
                                               properties.castLayers)
                                               )
            {
                Debug.DrawRay(transform.position, transform.TransformDirection(properties.direction) * properties.castRange, properties.castHitColour);

                events.OnRaycastHitTarget.Invoke(hit);

                return true;
            }
            else
            {
                events.OnRaycastHit.Invoke(false);

                Debug.DrawRay(transform.position, transform.TransformDirection(properties.direction) * properties.castRange, properties.castMissColour);

                return false;
            }
        }

        /* Raycast with a custom raycast direction. */
        public bool BasicRaycast(Vector3 direction)
        {
            RaycastHit hit;

            if (UnityEngine.Physics.SphereCast(transform.position,
                                               properties.castRadius,
                                               transform.TransformDirection(direction),
                                               out hit,
                                               properties.castRange,
                                               properties.castLayers)
                                               )
            {
                Debug.DrawRay(transform.position, transform.TransformDirection(direction) * properties.castRange, properties.castHitColour);

                events.OnRaycastHitTarget.Invoke(hit);

                return true;
            }
            else
            {
                events.OnRaycastHit.Invoke(false);

                Debug.DrawRay(transform.position, transform.TransformDirection(direction) * properties.castRange, properties.castMissColour);

                return false;
            }
        }

    }
}
