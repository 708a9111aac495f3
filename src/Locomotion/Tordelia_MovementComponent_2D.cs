using UnityEngine;

using Tordelia.Framework.Input;
using Tordelia.Framework.Physics;

using UnityEngine.Events;

namespace Tordelia.Framework.Locomotion
{
    /*
     *
     *
     * [ ASSIGN ]
     * <summary>
     * Provides rigidbody based locomotion for 2D Platformers - supports airborne behaviors like the following:
     *      -> A player model that can jump or 'thrust' upon demand when grounded
     *      -> Multiple jumps based on a player sustainable jumps [e.g. 3 total jumps before needing to hit ground]
     *      -> Jumping is controlled by a duration - to allow jumps to be controllable based on desired height
     *      -> Multple jumps allow for arcade style play
     *
     * </summary>
     * [ ANIMATOR PARAMETERS ]
     * <note>The following states must be constructed and connected to a animation construct following these parameter guidelines.</note>
     * <list>
     * <i>WalkX</i>
     * </list>
     */
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(Tordelia_InputComponent))]
    [RequireComponent(typeof(Tordelia_RaycastComponent))]
    public class Tordelia_MovementComponent_2D : MonoBehaviour
    {
        // Variables
        [System.Serializable]
        public class Controller
        {
            public enum State
            {
                Idle,
                Moving,
                Jumping,
                Falling
            }
            [System.Serializable]
            public class Locomotion
            {
                public int jump_currentCount = 0;
                public float jump_currentHoldDuration = 0f;
                [Tooltip("Play the sprite's LEFT animation but flipped when walking.")]
                public bool useFlipX = false;


                public float base_speed = 17.5f;
                public float base_acceleration = 1f;

                public float jump_force = 450f;
                public int jump_maxCount = 2;
                public float jump_maxHoldDuration = 0.3f;
                public float gravity_Scale = 250f;

                public float air_speed = 1f;
            }
            [System.Serializable]
            public class Components
            {
                // Unity Components
                public Animator animator;
                public Rigidbody rigidbody;
                public SpriteRenderer spriteRenderer;

                // Framework Components
                public GameObject spriteContainer;
                public Tordelia_RaycastComponent groundCaster;
            }
            [System.Serializable]
            public class Events
            {
                public UnityEvent OnWalkLeft;
                public UnityEvent OnWalkRight;
                public UnityEvent OnJump;
                public UnityEvent<State> OnStateChanged;

            }

            public State state;
            public Tordelia_InputComponent input;
            
            public Locomotion locomotion = new Locomotion();
            public Components component = new Components();
            public Events events = new Events();
        }


        // Properties and Components
        public Controller controller = new Controller();


        private void Awake()
        {
            Init();
        }
        private void Update()
        {
            InputHandler();
        }
        public virtual void InputHandler()
        {

            // Grounded branch: jump input is still read through State_Airborne with a zero vector,
            // so no hold force is applied on the ground.
            if (GroundCast())
            {
                // The jump count is reset before the jump is read, so a ground jump counts toward
                // jump_maxCount.
                controller.locomotion.jump_currentCount = 0;
                State_Airborne(Vector3.zero);
                // Horizontal Input
                if (controller.input.bindings.AXIS_HORIZONTAL < 0f)
                {
                    State_Move(Vector3.left);
                } else if (controller.input.bindings.AXIS_HORIZONTAL > 0f)
                {
                    State_Move(Vector3.right);
                } else
                {
                    State_Idle();
                }
                // Vertical Input
                controller.locomotion.jump_currentHoldDuration = 0f;
                
            }
            // Airborne
            else
            {
                // Up is the hold direction; when the hold ends, the same call pulls down by the
                // negated vector.
                State_Airborne(Vector3.up);
                // Airborne Horizontal Movement
                if (controller.input.bindings.AXIS_HORIZONTAL < 0f)
                {
                    State_AirMove(Vector3.left);
                } else if (controller.input.bindings.AXIS_HORIZONTAL > 0f)
                {
                    State_AirMove(Vector3.right);
                }
                

            }
        }


        /// <summary>
        /// [ GROUND CAST ] -- used to determine if player [transform.position] is on ground or not
        /// <remarks>
        /// Check if rigidbody is currently on a rigidbody or in the air
        /// </remarks>
        /// </summary>
        public bool GroundCast()
        {
            return controller.component.groundCaster.BasicRaycast();

        }


        /// <summary>
        /// [ STATE IDLE ]
        /// <remarks>
        /// Called when not inputting any movement 
        /// </remarks>
        /// </summary>
        private void State_Idle()
        {

            // Only horizontal velocity is zeroed so falling and jump speed survive an idle frame.
            controller.component.rigidbody.velocity = new Vector3(0f, controller.component.rigidbody.velocity.y, controller.component.rigidbody.velocity.z);

            UpdateAnimator(Vector3.zero);
        }
        /// <summary>
        /// [ MOVE IN A DIRECTION - LEFT OR RIGHT ]
        /// </summary>
        /// <param name="direction"></param>
        private void State_Move(Vector3 direction)
        {
            // An impulse is added every grounded frame with input, so speed builds up without
            // limit here; a speed limiter is expected to cap it.
            controller.component.rigidbody.AddForce(direction * (controller.locomotion.base_acceleration * controller.locomotion.base_speed), ForceMode.Impulse);
            UpdateAnimator(direction);
        }
        /// <summary>
        /// [ MOVE IN THE AIR - LEFT OR RIGHT ]
        /// <remarks>not the same as moving at ground - uses the air speed instead of the base speed</remarks>
        /// </summary>
        /// <param name="direction"></param>
        private void State_AirMove(Vector3 direction)
        {
            controller.component.rigidbody.AddForce(direction * (controller.locomotion.base_acceleration * controller.locomotion.air_speed), ForceMode.Impulse);
            UpdateAnimator(direction);
        }
        /// <summary>
        /// [ AIRBORNE ]
        /// <remarks>
        /// Called if currently airborne -- the vector represents the direction - when it's zero it's usually an indication that we're in a fall state
        /// handles gravity also
        /// </remarks>
        /// </summary>
        /// <param name="direction"></param>
        private void State_Airborne(Vector3 direction)
        {
            // jump_maxCount bounds total jumps between ground contacts; with the default of 2 a
            // second jump is allowed in the air.
            if (controller.locomotion.jump_currentCount < controller.locomotion.jump_maxCount)
            {
                // Reads the "Jump" button directly rather than through the input component, so
                // both must be mapped to the same axis name.
                if (UnityEngine.Input.GetButtonDown("Jump"))
                {
                    if (controller.locomotion.jump_currentCount == 0)
                    {
                        // The first jump sets vertical velocity outright, discarding any fall
                        // speed; later jumps use double the force, so the default 450 becomes 900.
                        controller.component.rigidbody.velocity = new Vector3(
                            controller.component.rigidbody.velocity.x,
                            controller.locomotion.jump_force,
                            controller.component.rigidbody.velocity.z
                            );
                    } else if (controller.locomotion.jump_currentCount > 0)
                    {
                        controller.component.rigidbody.velocity = new Vector3(
                            controller.component.rigidbody.velocity.x,
                            controller.locomotion.jump_force * 2,
                            controller.component.rigidbody.velocity.z
                            );
                    }
                    // Raised upward even on the ground, where direction is zero, so every jump
                    // raises OnJump.
                    UpdateAnimator(Vector3.up);
                    controller.locomotion.jump_currentCount++;
                }
            }
            // While jump is held, up to jump_maxHoldDuration seconds (0.3 by default) of extra
            // force pushes along direction; after that, or on release, the opposite force acts as
            // extra gravity.
            if (controller.locomotion.jump_currentHoldDuration <= controller.locomotion.jump_maxHoldDuration && controller.input.bindings.AXIS_JUMP > 0f)
            {
                controller.locomotion.jump_currentHoldDuration += UnityEngine.Time.deltaTime;
                controller.component.rigidbody.AddForce(direction * (controller.locomotion.base_acceleration * controller.locomotion.gravity_Scale), ForceMode.Force);
            }
            else
            {
                // Extra gravity is applied only when no ground is detected, so a grounded body is
                // not pressed into the floor.
                if (!GroundCast())
                {
                    controller.component.rigidbody.AddForce(-direction * (controller.locomotion.base_acceleration * controller.locomotion.gravity_Scale), ForceMode.Force);
                }
            }

        }
        /// <summary>
        /// [ ANIMATOR ]
        /// </summary>
        /// <param name="direction"></param>
        public void UpdateAnimator(Vector3 direction)
        {

            if (direction.x < 0f)
            {
                Flip(new Vector3(-1f, 0f, 0f));
            }
            if (direction.x > 0f)
            {
                Flip(new Vector3(1f, 0f, 0f));
            }

            if (controller.component.animator)
            {
                if (!controller.locomotion.useFlipX)
                {
                    // WalkX is -1, 0 or 1 by the sign of direction.x.
                    controller.component.animator.SetInteger("WalkX", (direction.x < 0 ? -1 : (direction.x > 0 ? 1 : 0)));
                }
                else
                {
                    // With useFlipX the left animation is reused for both sides, so WalkX is -1
                    // for any movement and the sprite container's scale does the mirroring.
                    controller.component.animator.SetInteger("WalkX", (direction.x < 0 ? -1 : (direction.x > 0 ? -1 : 0)));
                }
            }
            // Events are raised on every animator update, so walk events fire every frame that
            // input is held.
            UpdateControllerEvents(direction);
        }
        private void UpdateControllerEvents(Vector3 direction)
        {
            if (direction.x < 0f)
            {
                controller.events.OnWalkLeft.Invoke();
            }
            if(direction.x > 0f)
            {
                controller.events.OnWalkRight.Invoke();
            }
            if(direction.y > 0f)
            {
                controller.events.OnJump.Invoke();
            }
        }
        /// <summary>
        /// [ FLIP ]
        /// </summary>
        /// <param name="direction"></param>
        public void Flip(Vector3 direction)
        {
            if (direction.x > 0f)
            {
                direction = Vector3.right;
            }
            if(direction.x < 0f)
            {
                direction = Vector3.left;
            }
            // A zero x leaves the current facing unchanged.
            if (direction.x != 0f)
            {
                // Scale x of -1 mirrors the sprite container; y and z are reset to 1.
                controller.component.spriteContainer.transform.localScale = new Vector3(direction.x, 1f, 1f);
            }
        }
       
        /// <summary>
        /// Each reference is kept if assigned in the inspector and otherwise looked up on this
        /// object or its children.
        /// </summary>
        private void Init()
        {
            // How do we locate a rigidbody?
            // Do we have a local rigidbody? 
            if (!controller.component.rigidbody && GetComponent<Rigidbody>())
            {
                controller.component.rigidbody = GetComponent<Rigidbody>();
            }
            // No! Create a rigidbody...
            else if (!controller.component.rigidbody && !GetComponent<Rigidbody>())
            {
                controller.component.rigidbody = new Rigidbody();
            }

            // How do we locate a sprite renderer?
            // Do we have a local sprite renderer? 
            if (!controller.component.spriteRenderer && GetComponentInChildren<SpriteRenderer>())
            {
                controller.component.spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            }
            // No! Warn about the missing sprite renderer...
            else if (!controller.component.spriteRenderer && !GetComponentInChildren<SpriteRenderer>())
            {
                Debug.LogWarning("No Sprite Renderer found as a child of this gameobject.");
            }

            // How do we locate an animator?
            // Do we have a local animator? 
            if (!controller.component.animator && GetComponentInChildren<Animator>())
            {
                controller.component.animator = GetComponentInChildren<Animator>();
            }
            // No! Warn about the missing animator...
            else if (!controller.component.animator && !GetComponentInChildren<Animator>())
            {
                Debug.LogWarning("No animator found as a child of this gameobject.");
            }
            // How do we locate a Input Component?
            // Do we have a local InputComponent componet? 
            if (!controller.input && GetComponent<Tordelia_InputComponent>())
            {
                controller.input = GetComponent<Tordelia_InputComponent>();
            }
            // No! Create an input component...
            else if (!controller.input && !GetComponent<Tordelia_InputComponent>())
            {
                controller.input = new Tordelia_InputComponent();
            }
            // How do we locate a Tordelia_RaycastComponent?
            // Do we have a local Tordelia_RaycastComponentcomponet? 
            if (!controller.component.groundCaster && GetComponent<Tordelia_RaycastComponent>())
            {
                controller.component.groundCaster = GetComponent<Tordelia_RaycastComponent>();
            }
            // No! Create a raycast component...
            else if (!controller.component.groundCaster && !GetComponent<Tordelia_RaycastComponent>())
            {
                controller.component.groundCaster = new Tordelia_RaycastComponent();
            }
            
        }
    }
}
