using Tordelia.Engine;
using UnityEngine;

namespace Tordelia.Framework.Locomotion
{
    /// <summary>
    /// Every Update it writes the fixed coordinate back onto each locked axis and leaves the other
    /// axes as they are.
    /// </summary>
    public class Tordelia_AxisLockComponent : MonoBehaviour
    {
        [System.Serializable]
        public class Axis
        {
            [Tooltip("The object will be locked on these axis.")]
            public bool X, Y, Z;

            [Tooltip("This is the fixed position of the object on that axis.")]
            public Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
        }

        public Axis axis = new Axis();

        private void Update()
        {
            AxisLock();
        }

        /* 
        Constrain gameobject movement to a single axis and lock the object's
        position so it can only move on the constrained axis.
        Useful for simplying movement based games.
        */
        public void AxisLock()
        {
            Vector3 newPosition;

            // With X and Z locked and position (0,0,5), an object at (3,2,1) is moved to (0,2,5).
            newPosition.x = (axis.X) ? axis.position.x : transform.position.x;
            newPosition.y = (axis.Y) ? axis.position.y : transform.position.y;
            newPosition.z = (axis.Z) ? axis.position.z : transform.position.z;

            transform.position = newPosition;
        }
    }
}
