using UnityEngine;
using UnityEngine.Events;
using Tordelia.Engine;
using Tordelia.Framework.Input;
using Tordelia.Framework.Physics;


namespace Tordelia.Framework.Locomotion
{
    /*
     *
     *
     * [ ASSIGN ]
     * <summary>
     * Provides rigidbody based locomotion for the 3D environment - movement is based on a 'snap' like grid movement 
     *      -> If you want translational movement - use Tordelia_LinearMotionComponent instead
     * <note>
     *      -> This example assumes a '8-point star' grid movement for the player - you can tailor this however you want elsewhere e.g. by adding additional axis inputs
     * </note>
     *
     * </summary>
     * [ ANIMATOR PARAMETERS ]
     * <note>The following states must be constructed and connected to a animation construct following these parameter guidelines.</note>
     * <list>
     * <i>WalkX, WalkY, WalkZ</i>
     * </list>
     */
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(Tordelia_InputComponent))]
    [RequireComponent(typeof(Tordelia_RaycastComponent))]
    public class Tordelia_MovementComponent_TopDown : Tordelia_MonoBehaviour
    {
        // Variables
        [System.Serializable]
        public class Controller
        {
            public enum State
            {
                Idle,
                Moving
            }
            [System.Serializable]
            public class Locomotion
            {
                public Vector3 nextMoveCommand;
                public Transform movePoint;
                [Tooltip("Use the Z axis instead of the Y axis.")]
                public bool useFlipYZ = false;


                public float speed = 5f;
                public float accuracy = .05f;
            }
            public State state;

            public Locomotion locomotion = new Locomotion();
        }
        [System.Serializable]
        public class Components
        {
            public Animator animator;
            public Rigidbody rigidbody;
            public Tordelia_InputComponent input;
            public Tordelia_RaycastComponent raycaster;
        }
        [System.Serializable]
        public class Events
        {
            public UnityEvent OnWalkUp;
            public UnityEvent OnWalkDown;
            public UnityEvent OnWalkLeft;
            public UnityEvent OnWalkRight;
            public UnityEvent OnWalkAny;
            public UnityEvent OnJump;
        }

        public Controller controller = new Controller();
        public Components component = new Components();
        public Events events = new Events();



        protected override void Update()
        {
            base.Update();
            ControllerStateMachine();
            // New input is only taken once the body has reached its move point, which makes
            // movement step by step.
            if (controller.state == Controller.State.Idle)
            {
                InputHandler();
            }
            Movement();
        }


        // - Is there something in the way of this gameobject? e.g. A wall or unmovable object?
        bool CheckCast(Vector3 direction)
        {
            return component.raycaster.BasicRaycast(direction);
        }
        // - Helper method for determining distance between our player and the destination
        private float DistanceToMove()
        {
            return Vector3.Distance(transform.position, controller.locomotion.movePoint.position);
        }
        // - Is gameobject moving towards it's destination?
        private bool Moving()
        {
            // accuracy is the arrival tolerance; with 0.05, anything closer than 0.05 units counts
            // as arrived.
            return DistanceToMove() > controller.locomotion.accuracy;
        }

        // - A very quick and straightforward state machine to check when gameobject is idle or moving.
        private void ControllerStateMachine()
        {
            // Base state is idle - when not moving snap to idle state
            if (!Moving())
            {
                controller.state = Controller.State.Idle;
            }
            // Go into moving when moving
            else
            {
                controller.state = Controller.State.Moving;
            }
        }
        /// <summary>
        /// Tordelia_MovementComponent_TopDown Controller Input Handler
        /// <remarks>
        /// Virtual allows this method to be overridden - if your input wants to be different for customization or modularization
        /// </remarks>
        /// </summary>
        public virtual void InputHandler()
        {
            // Vertical Input First - Since only one axis can be moved at a time.
            if (component.input.bindings.AXIS_VERTICAL > 0)
            {
                // Vertical input wins over horizontal, so diagonal input moves only vertically.
                controller.locomotion.nextMoveCommand = controller.locomotion.useFlipYZ ? Vector3.forward : Vector3.up;
            }
            else if(component.input.bindings.AXIS_VERTICAL < 0)
            {
                controller.locomotion.nextMoveCommand = controller.locomotion.useFlipYZ ? Vector3.back : Vector3.down;
            }
            // Horizontal Input
            else if (component.input.bindings.AXIS_HORIZONTAL < 0)
            {
                controller.locomotion.nextMoveCommand = Vector3.left;
            }
            else if (component.input.bindings.AXIS_HORIZONTAL > 0)
            {
                controller.locomotion.nextMoveCommand = Vector3.right;
            }
            // No Input
            else
            {
                controller.locomotion.nextMoveCommand = Vector3.zero;
            }

            ValidateInput();
        }
        private void ValidateInput()
        {
            // Fall runs first and may replace the command with a downward step when nothing is
            // below.
            Fall();
            // The step is taken only if the raycast finds nothing in that direction.
            if (!CheckCast(controller.locomotion.nextMoveCommand))
            {
                // Handle Animator
                UpdateAnimator(controller.locomotion.nextMoveCommand);
                UpdateEvents(controller.locomotion.nextMoveCommand);

                // Update Position
                controller.locomotion.movePoint.position += controller.locomotion.nextMoveCommand;
                controller.locomotion.nextMoveCommand = Vector3.zero;
            }
        }
        private void Fall()
        {
            // Down is -Y in the Z-up layout and -Z (back) in the Y-up one, mirroring the choice in
            // InputHandler.
            if (!component.raycaster.BasicRaycast(controller.locomotion.useFlipYZ ? Vector3.down : Vector3.back))
            {
                controller.locomotion.nextMoveCommand = (controller.locomotion.useFlipYZ ? Vector3.down : Vector3.back);
            }
        }

        

        public void UpdateAnimator(Vector3 direction)
        {
            if (component.animator)
            {
                component.animator.SetInteger("WalkX", (direction.x < 0 ? -1 : (direction.x > 0 ? 1 : 0)));
                component.animator.SetInteger("WalkY", (direction.y < 0 ? -1 : (direction.y > 0 ? 1 : 0)));
                component.animator.SetInteger("WalkZ", (direction.z < 0 ? -1 : (direction.z > 0 ? 1 : 0)));
            }
        }
        private void UpdateEvents(Vector3 direction)
        {
            // The movement point has already advanced before this runs, so Moving() is true after
            // a nonzero step unless the step is within accuracy.
            if (direction != Vector3.zero && !Moving())
            {
                events.OnWalkAny.Invoke();
            }
            // XOR either GRID or Skewed Movement Pattern
            if (direction.x < 0f && !Moving())
            {
                events.OnWalkLeft.Invoke();
            }
            if (direction.x > 0f && !Moving())
            {
                events.OnWalkRight.Invoke();
            }
            if (!controller.locomotion.useFlipYZ)
            {
                if (direction.y < 0f && !Moving())
                {
                    events.OnWalkDown.Invoke();
                }
                if (direction.y > 0f && !Moving())
                {
                    events.OnWalkUp.Invoke();
                }
            }
            else
            {
                if (direction.z < 0f && !Moving())
                {
                    events.OnWalkDown.Invoke();
                }
                if (direction.z > 0f && !Moving())
                {
                    events.OnWalkUp.Invoke();
                }
            }
            // Jump Input
            if (!controller.locomotion.useFlipYZ)
            {
                // In the XY layout a +Z step raises OnJump; in the XZ layout a +Y step does.
                if (direction.z > 0f && !Moving())
                {
                    events.OnJump.Invoke();
                }
            }
            else
            {
                if (direction.y > 0f && !Moving())
                {
                    events.OnJump.Invoke();
                }
            }
            
        }
        // - Moves the gameobject with a fixed step like Grid Locomotion.
        private void Movement()
        {
            // MoveTowards never overshoots, so the body stops exactly on the move point.
            transform.position = Vector3.MoveTowards(transform.position, controller.locomotion.movePoint.position, controller.locomotion.speed * UnityEngine.Time.deltaTime);
        }
       
        protected override void Init()
        {
            base.Init();
            // How do we locate a rigidbody?
            // Do we have a local rigidbody? 
            if (!component.rigidbody && GetComponent<Rigidbody>())
            {
                component.rigidbody = GetComponent<Rigidbody>();
            }
            // No! Create a rigidbody...
            else if (!component.rigidbody && !GetComponent<Rigidbody>())
            {
                component.rigidbody = new Rigidbody();
            }

            // How do we locate an animator?
            // Do we have a local animator? 
            if (!component.animator && GetComponentInChildren<Animator>())
            {
                component.animator = GetComponentInChildren<Animator>();
            }
            // No! Warn about the missing animator...
            else if (!component.animator && !GetComponentInChildren<Animator>())
            {
                Debug.LogWarning("No animator found as a child of this gameobject.");
            }
            // How do we locate a Input Component?
            // Do we have a local InputComponent componet? 
            if (!component.input && GetComponent<Tordelia_InputComponent>())
            {
                component.input = GetComponent<Tordelia_InputComponent>();
            }
            // No! Create an input component...
            else if (!component.input && !GetComponent<Tordelia_InputComponent>())
            {
                component.input = new Tordelia_InputComponent();
            }
            // How do we locate a Tordelia_RaycastComponent?
            // Do we have a local Tordelia_RaycastComponentcomponet? 
            if (!component.raycaster && GetComponent<Tordelia_RaycastComponent>())
            {
                component.raycaster = GetComponent<Tordelia_RaycastComponent>();
            }
            // No! Create a raycast component...
            else if (!component.raycaster && !GetComponent<Tordelia_RaycastComponent>())
            {
                component.raycaster = new Tordelia_RaycastComponent();
            }

            // Handle detachment - to allow for easy transform manipulation.
            if (!controller.locomotion.movePoint)
            {
                controller.locomotion.movePoint = new GameObject("MovePoint").transform;
                controller.locomotion.movePoint.position = transform.position;
            }
            if (controller.locomotion.movePoint.parent)
            {
                controller.locomotion.movePoint.parent = null;
            }
        }
    }
}
