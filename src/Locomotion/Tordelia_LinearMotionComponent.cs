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
     * A linear forward motion component
     *      -> Creates baseline, linear forward/backward motion
     *      -> Most effective with projectile objects like bullets or collectibles
     *
     * </summary>
     *
     *
     */
    public class Tordelia_LinearMotionComponent : Tordelia_MonoBehaviour
    {
        // Variables
        [System.Serializable]
        public class Properties
        {
            public enum PhysicsType
            {
                Transform,
                Rigidbody
            };

            public float speed;
            [Tooltip("Duration of movement before stopping.")]
            public float duration;
            public bool timer;
            [Tooltip("Choose the type of physics to use - direct Translation, or Rigidbody Physics")]
            public PhysicsType physics;
            public Vector3 direction = new Vector3(0f, 0f, 0f);
            public bool rotateToFaceDirection = true;
        }
        [System.Serializable]
        public class Components
        {
            // Framework Components
            public Rigidbody rigidbody;
        }
        [System.Serializable]
        public class Events
        {
            public UnityEvent OnTimerFinish;
        }

        public Properties properties = new Properties();
        public Components component = new Components();
        public Events events = new Events();
        
        protected override void Awake()
        {
            base.Awake();
        }
        protected override void Update()
        {
            base.Update();
            // Default Behaviors
            Move();
        }

        // - Move to a point in a straight line
        private void Move()
        {
            // Movement runs while the timer is off, or while time remains.
            if (!properties.timer || properties.duration > 0f)
            {
                switch (properties.physics)
                {
                    case Properties.PhysicsType.Transform: MoveWithTransform(); break;
                    case Properties.PhysicsType.Rigidbody: MoveWithRigidbody(); break;
                }
            }
            // Timer
            if (properties.timer && properties.duration > 0f)
            {
                // Duration counts down in place, so the inspector value is consumed; restarting
                // needs the duration set again.
                properties.duration -= UnityEngine.Time.deltaTime;
                // Fires once, on the frame the time runs out; a body moved by Rigidbody physics is
                // stopped too.
                if (properties.duration <= 0f)
                {
                    if (properties.physics == Properties.PhysicsType.Rigidbody)
                    {
                        component.rigidbody.velocity = Vector3.zero;
                    }
                    events.OnTimerFinish.Invoke();
                }
            }
        }
        // - Handle motion based on Transform physics
        private void MoveWithTransform()
        {
            // Direction is not normalized, so its length scales speed: (2,0,0) at speed 5 moves 10
            // units per second.
            transform.position += properties.direction * properties.speed * UnityEngine.Time.deltaTime;
            if (properties.rotateToFaceDirection && properties.direction != Vector3.zero)
            {
                // Slerp by deltaTime times speed turns faster at higher speeds; a zero direction
                // gives LookRotation no heading to face, so the rotation is then kept.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(properties.direction), UnityEngine.Time.deltaTime * properties.speed);
            }
        }

        // - Handle motion based on Rigidbody physics
        private void MoveWithRigidbody()
        {
            // The velocity is set every frame, so the body moves at direction times speed per
            // second, as in Transform mode.
            component.rigidbody.velocity = properties.direction * properties.speed;
            if (properties.rotateToFaceDirection && component.rigidbody.velocity != Vector3.zero)
            {
                // Faces the velocity, so a negative speed faces backward.
                transform.rotation = Quaternion.LookRotation(component.rigidbody.velocity.normalized, transform.up);
            }
        }

        // - Change forward movement speed
        public void Set_Speed(float newSpeed = 0f)
        {
            properties.speed = newSpeed;
        }
        // - Change movement direction
        public void Set_Direction(Vector3 newDirection)
        {
            properties.direction = newDirection;
        }

        // Initialization
        protected override void Init()
        {
            base.Init();

            // A rigidbody is only resolved for Rigidbody mode; Transform mode never touches one.
            if (properties.physics == Properties.PhysicsType.Rigidbody)
            {
                // How do we locate s rigidbody?
                // Do we have a local rigidbody? 
                if (!component.rigidbody && GetComponent<Rigidbody>())
                {
                    component.rigidbody = GetComponent<Rigidbody>();
                }
                // No! Search parent for s rigidbody...
                else if (!component.rigidbody && transform.root.GetComponent<Rigidbody>())
                {
                    // Searches only the hierarchy root, not intermediate parents.
                    component.rigidbody = transform.root.GetComponent<Rigidbody>();
                }
                // Not in hierarchy? Create a rigidbody!
                else if (!component.rigidbody)
                {
                    // Added as a last resort so MoveWithRigidbody always has a body to push.
                    component.rigidbody = gameObject.AddComponent<Rigidbody>();
                }
            }
        }
    }
}
