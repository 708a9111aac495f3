/*
 * Clamps a rigidbody's velocity in LateUpdate each frame to a symmetric range on each enabled
 * axis, after Awake resolves which rigidbody to use. Axes are clamped independently, so overall
 * speed can exceed every single limit: with X and Z limited to 5, a velocity of (8, 0, 8) becomes
 * (5, 0, 5), about 7.07 in magnitude. Axes left disabled pass through untouched.
 */
using UnityEngine;
using UnityEngine.Events;
using Tordelia.Engine;

namespace Tordelia.Framework.Locomotion
{
    /*
     *
     *
     * [ ASSIGN ]
     * <summary>
     * Limits velocity [speed] based on specific axis
     *      -> Does not limit based on direction
     *
     * </summary>
     *
     *
     */
    [RequireComponent(typeof(Rigidbody))]
    public class Tordelia_SpeedLimiterComponent : MonoBehaviour
    {
        // Variables
        [System.Serializable]
        public class Properties
        {
            [Tooltip("Limit velocity on these axis.")]
            public bool LimitX = false;             // Override to true to limit speed on the X axis
            [Tooltip("Limit velocity on these axis.")]
            public bool LimitY = false;             // Override to true to limit speed on the Y axis
            [Tooltip("Limit velocity on these axis.")]
            public bool LimitZ = false;             // Override to true to limit speed on the Z axis
            /// <summary>
            /// Each component is a magnitude that bounds both signs on its axis; a zero limit on an
            /// enabled axis pins that velocity component to 0.
            /// </summary>
            [Tooltip("Limit velocity to these values.")]
            public Vector3 limit = new Vector3(0f, 0f, 0f);                 // Maximum speed limits on each axis
        }
        [System.Serializable]
        public class Components
        {
            public Rigidbody rigidbody;            // Gameobject Rigidbody
        }
        public Properties properties = new Properties();
        public Components component = new Components();
       
        private void Awake()
        {
            Init();
        }
        /// <summary>
        /// LateUpdate runs after every Update this frame, so velocities assigned directly in other
        /// components' Update are clamped before the next physics step.
        /// </summary>
        private void LateUpdate()
        {
            Limit();
        }

        
        // - Handles limiting speed on the enabled axes.
        private void Limit()
        {
            if (properties.LimitX)
            {
                // For example, with limit.x 5 a velocity.x of 8 becomes 5; a velocity.x of -7
                // fails this check and the next one sets it to -5.
                if (component.rigidbody.velocity.x > properties.limit.x)
                {
                    component.rigidbody.velocity = new Vector3(properties.limit.x, component.rigidbody.velocity.y, component.rigidbody.velocity.z);
                }
                if (component.rigidbody.velocity.x < -properties.limit.x)
                {
                    component.rigidbody.velocity = new Vector3(-properties.limit.x, component.rigidbody.velocity.y, component.rigidbody.velocity.z);
                }
            }

            if (properties.LimitY)
            {
                // Limiting Y caps falling as well as rising, e.g. limit.y 10 keeps the body from
                // falling faster than 10 units per second.
                if (component.rigidbody.velocity.y > properties.limit.y)
                {
                    component.rigidbody.velocity = new Vector3(component.rigidbody.velocity.x, properties.limit.y, component.rigidbody.velocity.z);
                }
                if (component.rigidbody.velocity.y < -properties.limit.y)
                {
                    component.rigidbody.velocity = new Vector3(component.rigidbody.velocity.x, -properties.limit.y, component.rigidbody.velocity.z);
                }
            }

            if (properties.LimitZ)
            {
                if (component.rigidbody.velocity.z > properties.limit.z)
                {
                    component.rigidbody.velocity = new Vector3(component.rigidbody.velocity.x, component.rigidbody.velocity.y, properties.limit.z);
                }
                if (component.rigidbody.velocity.z < -properties.limit.z)
                {
                    component.rigidbody.velocity = new Vector3(component.rigidbody.velocity.x, component.rigidbody.velocity.y, -properties.limit.z);
                }
            }
        }
        

        private void Init()
        {
            // An inspector-assigned rigidbody wins; otherwise the one on this object, which
            // RequireComponent keeps present, is used.
            if (!component.rigidbody && GetComponent<Rigidbody>())
            {
                component.rigidbody = GetComponent<Rigidbody>();
            }
            else if (!component.rigidbody && !GetComponent<Rigidbody>())
            {
                component.rigidbody = new Rigidbody();
            }
        }
    }
}
