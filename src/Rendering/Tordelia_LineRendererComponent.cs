/*
 * Caches the LineRenderer on this object in component.lineRenderer during Awake, leaving any
 * reference set in the Inspector untouched; it draws nothing itself.
 */
using Tordelia.Engine;
using UnityEngine;

namespace Tordelia.Framework.Rendering
{
    [RequireComponent(typeof(LineRenderer))]
    public class Tordelia_LineRendererComponent : MonoBehaviour
    {
        [System.Serializable]
        public class Properties
        {
            
        }

        [System.Serializable]
        public class Components
        {
            public LineRenderer lineRenderer;
        }

        public Properties properties = new Properties();
        public Components component = new Components();

        private void Awake()
        {
            Init();
        }

        // Update is called once per frame
        void Update()
        {
        }

        private void Init()
        {
            // Unity's bool test on an object is false for a missing or destroyed component, so an
            // unset field is filled only when one is attached.
            if (!component.lineRenderer && GetComponent<LineRenderer>())
            {
                component.lineRenderer = GetComponent<LineRenderer>();
            }
        }
    }
}
