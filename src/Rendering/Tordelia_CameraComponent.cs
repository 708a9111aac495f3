using System.Collections;
using Tordelia.Engine;
using UnityEngine;

namespace Tordelia.Framework.Rendering
{
    /// <summary>
    /// Moves its own transform toward a target each Update, keeping the offset between them
    /// captured in Init.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class Tordelia_CameraComponent : Tordelia_MonoBehaviour
    {
        #region

        [System.Serializable]
        public class Properties
        {
            /*
            Variables
            */

            public enum Behaviour { Passive, Slerp, Lerp }
            /// <summary>
            /// Passive has no case in the switch, so the camera does not move in that mode.
            /// </summary>
            [Tooltip("Type of camera behaviour.")]
            public Behaviour behaviour;

            public Transform target;

            /// <summary>
            /// Used as a tag, not an object name. Only looked up when target is left empty.
            /// </summary>
            [Tooltip("Target's tag to associate with.")]
            public string targetName = "Player";

            /// <summary>
            /// Multiplied by frame delta to give the blend factor. At 60 fps and 2, each frame
            /// covers about 3.3% of the remaining gap, so the approach depends on frame rate. If
            /// the product reaches 1, the camera jumps onto the goal.
            /// </summary>
            [Tooltip("Time taken to Slerp target.")] 
            public float smoothTime = 2f;

            /// <summary>
            /// Init overwrites this whenever a target exists, so the inspector value only stays if
            /// no target is found.
            /// </summary>
            [Tooltip("Offset to apply to camera transforms.")] 
            public Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);
        }

        #endregion

        #region

        [System.Serializable]
        public class Components
        {
            public Camera camera;
        }

        #endregion

        #region
        //  Inspector
        public Properties properties = new Properties();
        public Components component = new Components();
        #endregion

        /*
        Unity Event Functions
        */
        #region
        

        protected override void Awake()
        {
            base.Awake();
        }
        protected override void Update()
        {
            base.Update();
            CameraStateMachine();
        }

        void CameraStateMachine()
        {
            switch (properties.behaviour)
            {
                case Properties.Behaviour.Slerp : SlerpToTarget(); break;
                case Properties.Behaviour.Lerp : LerpToTarget(); break;
            }
        }
        /// <summary>
        /// Vector3.Slerp treats both positions as vectors from the world origin. It blends their
        /// angle and length rather than moving in a straight line.
        /// </summary>
        void SlerpToTarget()
        {
            if (properties.target != null)
                transform.position = Vector3.Slerp(transform.position,
                                                   properties.target.position - properties.offset,
                                                   UnityEngine.Time.deltaTime * properties.smoothTime);
        }
        void LerpToTarget()
        {
            if (properties.target != null)
                transform.position = Vector3.Lerp(transform.position,
                                                  properties.target.position - properties.offset,
                                                  UnityEngine.Time.deltaTime * properties.smoothTime);
        }

        /*
        Methods
        */
        public void CameraShake(float intensity, float duration)
        {
            // Start the camera shake coroutine with the given parameters.
            StartCoroutine(CameraShakeCoroutine(intensity, duration));
        }

        /// <summary>
        /// The start position is captured once and written back when the duration ends.
        /// </summary>
        IEnumerator CameraShakeCoroutine(float intensity, float duration)
        {
            // Store the original camera position.
            Vector3 originalPosition = transform.position;

            // Initialize variables for the coroutine.
            float elapsed = 0.0f;    // Elapsed time.
            
            // Loop for the duration of the camera shake.
            while (elapsed < duration)
            {
                // Generate random values for the x and y axes based on the intensity parameter.
                float x = Random.Range(-1f, 1f) * intensity;    // Random x-axis value.
                float y = Random.Range(-1f, 1f) * intensity;      // Random y-axis value.

                // Set the camera position based on the random values, around its original position.
                transform.position = originalPosition + new Vector3(x, y, 0f);

                // Update the elapsed time based on the previous frame's duration.
                elapsed += UnityEngine.Time.deltaTime;

                // Wait for the next frame before continuing the loop.
                yield return null;
            }

            // After the duration has elapsed, reset the camera position to its original position.
            transform.position = originalPosition;
        }

        #endregion

        protected override void Init()
        {
            base.Init();

            if (component.camera == null && GetComponent<Camera>() != null)
            { component.camera = GetComponent<Camera>(); }

            else if (component.camera == null && GetComponent<Camera>() == null && Camera.main != null)
            { component.camera = Camera.main; }

            else if (component.camera == null && GetComponent<Camera>() == null && Camera.main == null)
            { component.camera = new Camera(); }

            else if (component.camera == null) { Debug.LogWarning("Cannot create or get camera. Please setup a main camera."); }

            // A tagged object is found only if one is active in the scene.
            if (properties.target == null && GameObject.FindWithTag(properties.targetName) != null)
            { properties.target = GameObject.FindWithTag(properties.targetName).transform; }

            else if (properties.target == null && GameObject.FindWithTag(properties.targetName) == null)
            { Debug.LogWarning("No focus target for camera.");}

            // The offset is target minus camera. With the target at (0,0,0) and the camera at
            // (0,2,-10), the offset is (0,-2,10), and target minus offset gives back (0,2,-10),
            // the starting placement.
            if (properties.target != null) { properties.offset = properties.target.position - transform.position; }

            //  Detach camera if it has a parent transform because we should operate camera independently
            //  from other transforms.
            if (transform.parent != null) { transform.parent = null; }
        }
    }
}
