/*
 * Moves a grid-stepping agent by keeping a separate move-point transform ahead of it and gliding
 * the body toward that point every frame. Each Update sets the state from the distance to the
 * point, fires the matching idle or move event, drives the animator from the remaining offset,
 * then moves the body. GenerateInput picks a random step, and ValidateInput lets a fall step
 * replace it. ValidateInput then applies the step to the move point only when the raycast in that
 * direction returns false. Init, run from the base Awake, fills any unassigned components and
 * creates or detaches the move point.
 */
using Tordelia.Engine;
using Tordelia.Framework.Physics;

using System;

using UnityEngine;
using UnityEngine.Events;

namespace Tordelia.Framework.AI
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(Tordelia_RaycastComponent))]
    public class Tordelia_AI_Base : Tordelia_MonoBehaviour
    {
        /// <summary>
        /// Holds the run-time state and the movement settings; ControllerStateMachine rewrites the
        /// state every frame.
        /// </summary>
        public AIController aicontroller = new AIController();

        public Components component = new Components();

        public Events events = new Events();

        /// <summary>
        /// The order matters: the state is set before the events and the animator so both see this
        /// frame's state. Movement runs last, so the state reflects the distance before this
        /// frame's step.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            ControllerStateMachine();
            UpdateEvents();
            UpdateAnimator(aicontroller.locomotion.movePoint.position - transform.position);
            Movement();
        }

        private bool CheckCast(Vector3 direction)
        {
            return component.raycaster.BasicRaycast(direction);
        }

        private float DistanceToMove()
        {
            return Vector3.Distance(transform.position, aicontroller.locomotion.movePoint.position);
        }

        private bool Moving()
        {
            return DistanceToMove() > aicontroller.locomotion.accuracy;
        }

        public virtual void GenerateInput()
        {
            // Random.Range with int arguments excludes the upper bound, so with the default
            // stepSize of 2 each axis gets -1, 0 or 1; stepSize is truncated to an int, so 2.9
            // behaves like 2.
            Vector3Int rand = new Vector3Int(UnityEngine.Random.Range(-1, (int)aicontroller.locomotion.stepSize),
                UnityEngine.Random.Range(-1, (int)aicontroller.locomotion.stepSize),
                UnityEngine.Random.Range(-1, (int)aicontroller.locomotion.stepSize));

            if (aicontroller.locomotion.useFlipYZ)
            {
                // The random Y value becomes the Z step, so input keeps the agent on the X-Z
                // plane.
                rand.z = rand.y;
                rand.y = 0;
            }
            else
            {
                // With the flip off, the grid is X-Y and Z is the fall axis.
                rand.z = 0;
            }

            aicontroller.locomotion.nextMoveCommand = rand;
            ValidateInput();
        }

        /// <summary>
        /// If Fall set a step, it replaces the random command entirely. When CheckCast returns true
        /// the move point stays put and nextMoveCommand keeps its value.
        /// </summary>
        private void ValidateInput()
        {
            Fall();// automatically fall to the ground if the AI is levitating

            if (CheckCast(aicontroller.locomotion.nextMoveCommand))
            {
                return;
            }
            UpdateAnimator(aicontroller.locomotion.nextMoveCommand);
            // Only the move point jumps here; Movement carries the body after it over the
            // following frames.
            aicontroller.locomotion.movePoint.position += aicontroller.locomotion.nextMoveCommand;
            aicontroller.locomotion.nextMoveCommand = Vector3Int.zero;
        }

        private void ControllerStateMachine()
        {
            // The AI counts as idle once it is within accuracy of the target (0.05 by default),
            // even if it has not reached the target exactly.
            if (!Moving())
            {
                aicontroller.state = AIController.State.Idle;
                return;
            }
            aicontroller.state = AIController.State.Moving;
        }

        private void Fall()
        {
            // The cast follows the fall axis of whichever plane useFlipYZ selects.
            if (component.raycaster.BasicRaycast(aicontroller.locomotion.useFlipYZ ? Vector3.down : Vector3.back))
            {
                return;
            }

            // ValidateInput then takes this step, one cell down from the move point.
            aicontroller.locomotion.nextMoveCommand = aicontroller.locomotion.useFlipYZ ? Vector3Int.down : Vector3Int.back;
        }

        public void UpdateAnimator(Vector3 direction)
        {
            if (!component.animator)
            {
                return;
            }

            // Each axis is reduced to its sign, so an offset of (0.3, 0, -2) sends WalkX 1, WalkY
            // 0 and WalkZ -1.
            component.animator.SetInteger("WalkX", direction.x < 0 ? -1 : direction.x > 0 ? 1 : 0);
            component.animator.SetInteger("WalkY", direction.y < 0 ? -1 : direction.y > 0 ? 1 : 0);
            component.animator.SetInteger("WalkZ", direction.z < 0 ? -1 : direction.z > 0 ? 1 : 0);
            component.animator.SetBool("bMoving", aicontroller.state == AIController.State.Moving);
        }

        private void UpdateEvents()
        {
            if (aicontroller.state == AIController.State.Moving)
            {
                events.OnMoveUpdate.Invoke();
            }
            if (aicontroller.state == AIController.State.Idle)
            {
                events.OnIdleUpdate.Invoke();
            }
        }

        private void Movement()
        {
            // MoveTowards never overshoots: with speed 10 at 60 frames per second the body covers
            // at most about 0.17 units a frame and stops exactly on the point.
            transform.position = Vector3.MoveTowards(transform.position, aicontroller.locomotion.movePoint.position, aicontroller.locomotion.speed * UnityEngine.Time.deltaTime);
        }

        protected override void Init()
        {
            base.Init();

            if (!component.rigidbody && GetComponent<Rigidbody>())
            {
                component.rigidbody = GetComponent<Rigidbody>();
            }
            else if (!component.rigidbody && !GetComponent<Rigidbody>())
            {
                component.rigidbody = new Rigidbody();
            }

            if (!component.animator && GetComponentInChildren<Animator>())
            {
                component.animator = GetComponentInChildren<Animator>();
            }
            else if (!component.animator && !GetComponentInChildren<Animator>())
            {
                Debug.LogWarning("No animator found as a child of this gameobject.");
            }

            if (!component.raycaster && GetComponent<Tordelia_RaycastComponent>())
            {
                component.raycaster = GetComponent<Tordelia_RaycastComponent>();
            }
            else if (!component.raycaster && !GetComponent<Tordelia_RaycastComponent>())
            {
                component.raycaster = new Tordelia_RaycastComponent();
            }

            // A created move point starts at the agent's position, so the first frame finds zero
            // distance and the state is Idle.
            if (!aicontroller.locomotion.movePoint)
            {
                aicontroller.locomotion.movePoint = new GameObject("MovePoint").transform;
                aicontroller.locomotion.movePoint.position = transform.position;
            }
            // As a child the target would move with the body, so the distance between them would
            // never shrink; detaching keeps it fixed in world space.
            if (aicontroller.locomotion.movePoint.parent)
            {
                aicontroller.locomotion.movePoint.parent = null;
            }
        }

        [Serializable]
        public class AIController
        {
            public enum State
            {
                Idle,
                Moving
            }

            [Serializable]
            public class Locomotion
            {
                public Vector3Int nextMoveCommand;

                public Transform movePoint;

                public float speed = 10.0f;
                public float accuracy = 0.05f;
                /// <summary>
                /// Exclusive upper bound, truncated to an int, of each random step component in
                /// GenerateInput.
                /// </summary>
                public float stepSize = 2.0f;

                [Tooltip("Use the Z axis instead of the Y axis.")]
                public bool useFlipYZ;
            }

            public State state = State.Idle;
            public Locomotion locomotion = new Locomotion();
        }

        [Serializable]
        public class Components
        {
            public Animator animator;
            public Rigidbody rigidbody;
            public Tordelia_RaycastComponent raycaster;
        }

        [Serializable]
        public class Events
        {
            public UnityEvent OnIdleUpdate;
            public UnityEvent OnMoveUpdate;
        }
    }

}
