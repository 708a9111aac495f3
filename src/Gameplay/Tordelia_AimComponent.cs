/*
 * Drives aiming from an input axis: each frame Update calls Aim, which, while the aim axis is
 * nonzero, moves a cursor object to the mouse's world position, turns a pivot toward it and passes
 * the cursor direction to the movement component's Flip. The aiming flag tracks the held and
 * released state, so OnAim and OnHolster fire once per transition rather than every frame.
 * RenderLine reads the cursor position that Aim last wrote, so its line runs from a muzzle to the
 * current aim point. Init runs from Awake and fills missing references before the first Update;
 * the camera, pivot and cursor are not looked up and must be assigned in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Tordelia.Framework.Input;
using Tordelia.Framework.Physics;
using Tordelia.Framework.Rendering;
using Tordelia.Framework.Locomotion;

namespace Tordelia.Framework.Gameplay
{
    public class Tordelia_AimComponent : MonoBehaviour
    {
        [Serializable]
        public class Properties
        {
            public bool aiming = false;
            public bool debugMode = false;
            /// <summary>
            /// Added to the mouse screen position in GetCursorPosition; its z becomes the depth
            /// passed to ScreenToWorldPoint.
            /// </summary>
            public Vector3 cursorOffset = new Vector3(0f, 0f, 0f);
        }
        [Serializable]
        public class Components
        {
            public Tordelia_InputComponent input;
            public Tordelia_MovementComponent_2D movement;
            public Tordelia_RaycastComponent aimCaster;
            public Tordelia_CameraComponent cameraSystem;
            public LineRenderer lineRenderer;
            public Transform pivot;
            public GameObject cursor;
        }
        [Serializable]
        public class Events
        {
            public UnityEvent OnAim;
            public UnityEvent OnHolster;
        }
        public Properties properties = new Properties();
        public Components component = new Components();
        public Events events = new Events();

        void Awake()
        {
            Init();
        }
        void Update()
        {
            Aim();
        }
        void Aim()
        {
            // Any nonzero axis value counts as held, negative values included.
            if(component.input.bindings.AXIS_AIM != 0) // If you hold aim input axis.
            {
                // Only the change from not aiming raises OnAim, so listeners run once per press.
                if (!properties.aiming) // If you're not aiming.
                {
                    properties.aiming = true;
                    events.OnAim.Invoke();
                }
                component.cursor.transform.position = GetCursorPosition(); // Mouse movement moves the cursor object.
                // The look target reuses the pivot's own z, so the pivot turns only within the XY
                // plane toward the cursor.
                component.pivot.transform.LookAt(new Vector3(component.cursor.transform.position.x, 
                                                            component.cursor.transform.position.y, 
                                                            component.pivot.position.z), Vector3.up); // Aim the weapon.
                // The direction runs from this object to the cursor; for example, a cursor at
                // (3,1,0) and an object at (5,1,0) give (-2,0,0).
                component.movement.Flip(component.cursor.transform.position - transform.position); // Player flipping logic.
            }
            else // If you're not holding aim input axis.
            {
                if (properties.aiming)
                {
                    properties.aiming = false; 
                    events.OnHolster.Invoke();
                }
                // While not aiming, the cursor is parked at the world origin, which is also where
                // RenderLine's end point goes.
                component.cursor.transform.position = Vector3.zero;
            }
        }
        /// <summary>
        /// Example: a mouse at (400,300) with offset (10,-5,0) gives the screen point (410,295,0)
        /// before conversion; the result's z is then set to 0, so the cursor lies on the z=0 plane.
        /// </summary>
        public Vector3 GetCursorPosition()
        {
            Vector3 worldPosition = component.cameraSystem.component.camera.ScreenToWorldPoint(
                new Vector3(
                    component.input.bindings.AXIS_MOUSEPOSITION.x + properties.cursorOffset.x, 
                    component.input.bindings.AXIS_MOUSEPOSITION.y + properties.cursorOffset.y, 
                    0f + properties.cursorOffset.z
            ));
            worldPosition.z = 0f;
            return worldPosition;
        }
        public void RenderLine(Transform MuzzlePoint, bool Render)
        {
            // Enabled is written only when the requested state differs from the current one.
            if (component.lineRenderer.enabled != Render)
            {
                component.lineRenderer.enabled = Render;
            }
            if (component.lineRenderer.enabled)
            {
                component.lineRenderer.SetPosition(0, MuzzlePoint.position);
                // The end point is wherever Aim last placed the cursor, so this depends on Aim
                // having run for the current aim state.
                component.lineRenderer.SetPosition(1, component.cursor.transform.position);
            }

        }
        void Init()
        {
            // Each reference is searched first on this object, then on the hierarchy root, and
            // only a warning is logged if neither has it; an inspector-assigned value is kept as
            // is.
            if(!component.input && GetComponent<Tordelia_InputComponent>())
            {
                component.input = GetComponent<Tordelia_InputComponent>();
            }
            else if (!component.input && !GetComponent<Tordelia_InputComponent>() && transform.root.GetComponent<Tordelia_InputComponent>())
            {
                component.input = transform.root.GetComponent<Tordelia_InputComponent>();
            }
            else if(!component.input && !GetComponent<Tordelia_InputComponent>() && !transform.root.GetComponent<Tordelia_InputComponent>())
            {
                Debug.LogWarning("Could not find input system in root object.");
            }
            if (!component.movement && GetComponent<Tordelia_MovementComponent_2D>())
            {
                component.movement = GetComponent<Tordelia_MovementComponent_2D>();
            }
            else if (!component.movement && !GetComponent<Tordelia_MovementComponent_2D>() && transform.root.GetComponent<Tordelia_MovementComponent_2D>())
            {
                component.movement = transform.root.GetComponent<Tordelia_MovementComponent_2D>();
            }
            else if (!component.movement && !GetComponent<Tordelia_MovementComponent_2D>() && !transform.root.GetComponent<Tordelia_MovementComponent_2D>())
            {
                Debug.LogWarning("Could not find locomotion system in root object.");
            }
            // With no raycaster on this object, one is constructed with new instead of being added
            // to the object.
            if (!component.aimCaster && GetComponent<Tordelia_RaycastComponent>())
            {
                component.aimCaster = GetComponent<Tordelia_RaycastComponent>();
            }
            else if (!component.aimCaster && !GetComponent<Tordelia_RaycastComponent>())
            {
                component.aimCaster = new Tordelia_RaycastComponent();
            }
            if(!component.lineRenderer && GetComponent<LineRenderer>())
            {
                component.lineRenderer = GetComponent<LineRenderer>();
            }
            else if(!component.lineRenderer && !GetComponent<LineRenderer>())
            {
                // A missing LineRenderer is added to this object, so after Init RenderLine has one
                // to use.
                component.lineRenderer = gameObject.AddComponent<LineRenderer>();
            }

        }
    }
}
