/*
 * Digs blocks below this object: each Update checks the fire axis and, while it is positive, casts
 * downward through the raycast component, tells a hit destructible block to destroy itself, and
 * then raises OnDestroyBlock. Init never looks up the input component, so without one assigned in
 * the inspector no digging comes from input, though DigBlock can still be called directly.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using Tordelia.Framework.Physics;
using Tordelia.Framework.Input;
using Tordelia.Engine;

namespace Tordelia.Framework.Gameplay
{
    [RequireComponent(typeof(Tordelia_RaycastComponent))]
    public class Tordelia_BlockDestructorComponent : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Components
        {
            public Animator animator;
            public Tordelia_InputComponent input;
            public Tordelia_RaycastComponent raycaster;
        }
        [Serializable]
        public class Events
        {
            public UnityEvent OnDestroyBlock;
        }
        public Tordelia_BlockDestructorComponent.Components component = new Tordelia_BlockDestructorComponent.Components();
        public Tordelia_BlockDestructorComponent.Events events = new Tordelia_BlockDestructorComponent.Events();

        protected override void Update()
        {
            base.Update();
            if(component.input)
            {
                InputHandler();
            }
        }
        public virtual void InputHandler()
        {
            // Only positive values dig, and digging repeats every frame the axis stays positive.
            if (component.input.bindings.AXIS_FIRE > 0)
            {
                DigBlock(Vector3.down);
            }
        }
        public void DigBlock()
        {
            DigBlock(Vector3.down);
        }
        public void DigBlock(Vector3 direction)
        {
            // The basic cast serves as a hit test; a second, advanced cast in the same direction
            // supplies the hit collider.
            if (component.raycaster.BasicRaycast(direction))
            {
                GameObject blockObject = component.raycaster.AdvancedRaycast(direction).collider.gameObject;
                // Only a Tordelia_DestructableBlock on the hit collider's own object counts, and
                // the event fires only after such a block was told to destroy itself.
                if (blockObject != null && blockObject.GetComponent<Tordelia_DestructableBlock>())
                {
                    blockObject.GetComponent<Tordelia_DestructableBlock>().DestroyBlock();
                    events.OnDestroyBlock.Invoke();
                }
            }
        }
        protected override void Init()
        {
            base.Init();
            // GetComponentInChildren also checks this object itself before its children; finding
            // nothing only logs a warning.
            if(!component.animator && GetComponentInChildren<Animator>())
            {
                component.animator = GetComponentInChildren<Animator>();
            }
            else if(!component.animator && !GetComponentInChildren<Animator>())
            {
                Debug.LogWarning("No animator found as a child of this gameobject.");
            }
            if(!component.raycaster && GetComponent<Tordelia_RaycastComponent>())
            {
                component.raycaster = GetComponent<Tordelia_RaycastComponent>();
            }
            else if(!component.raycaster && !GetComponent<Tordelia_RaycastComponent>())
            {
                component.raycaster = new Tordelia_RaycastComponent();
            }
        }
    }
}
