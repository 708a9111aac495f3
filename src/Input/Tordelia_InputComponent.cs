/*
 * Each frame, after the base update, reads Unity's legacy Input manager into one Bindings
 * instance. Movement components then read a per-frame snapshot from bindings rather than polling
 * Input themselves. Bindings pairs each axis name constant with a float holding its last read
 * value, plus the mouse position in screen pixels.
 */
using UnityEngine;
using Tordelia.Engine;

namespace Tordelia.Framework.Input
{
    /*
     *
     *
     * [ ASSIGN ]
     * <summary>Reads the player's input axes every frame</summary>
     *
     *
     */
    public class Tordelia_InputComponent : Tordelia_MonoBehaviour
    {
        /// <summary>
        /// Serializable so the current values show in the inspector; the name constants are shared
        /// by all instances, while the values belong to each component.
        /// </summary>
        [System.Serializable]
        public class Bindings
        {
            // Commonly defined player input axis
            public const string AXIS_HORIZONTAL_DEF = "Horizontal";
            public float AXIS_HORIZONTAL = 0f;

            public const string AXIS_VERTICAL_DEF = "Vertical";
            public float AXIS_VERTICAL = 0f;

            public const string AXIS_JUMP_DEF = "Jump";
            public float AXIS_JUMP = 0f;

            public const string AXIS_USE_DEF = "Use";
            public float AXIS_USE = 0f;

            public const string AXIS_AIM_DEF = "Aim";
            public float AXIS_AIM = 0f;

            public const string AXIS_FIRE_DEF = "Fire";
            public float AXIS_FIRE = 0f;

            public const string AXIS_RELOAD_DEF = "Reload";
            public float AXIS_RELOAD = 0f;

            public const string AXIS_SWAP_DEF = "Swap";
            public float AXIS_SWAP = 0f;

            public const string AXIS_DROP_DEF = "Drop";
            public float AXIS_DROP = 0f;

            public const string AXIS_THROW_DEF = "Throw";
            public float AXIS_THROW = 0f;

            public Vector3 AXIS_MOUSEPOSITION = new Vector3(0f, 0f, 0f);
        }
        public Bindings bindings = new Bindings();

        protected override void Update()
        {
            base.Update();
            // A component whose Update runs earlier in the frame than this one reads the previous
            // frame's values.
            GetInput();
        }

        public virtual void GetInput()
        {
            // GetAxisRaw skips smoothing, so a key reads -1, 0 or 1 at once; each named axis must
            // exist in the Input Manager or Unity raises an error.
            bindings.AXIS_HORIZONTAL = UnityEngine.Input.GetAxisRaw(Bindings.AXIS_HORIZONTAL_DEF);
            bindings.AXIS_VERTICAL = UnityEngine.Input.GetAxisRaw(Bindings.AXIS_VERTICAL_DEF);
            bindings.AXIS_JUMP = UnityEngine.Input.GetAxisRaw(Bindings.AXIS_JUMP_DEF);
            // Only horizontal, vertical, jump, mouse position, fire and aim are refreshed; the
            // other bindings keep whatever value they were given.
            bindings.AXIS_MOUSEPOSITION = UnityEngine.Input.mousePosition;
            bindings.AXIS_FIRE = UnityEngine.Input.GetAxisRaw(Bindings.AXIS_FIRE_DEF);
            bindings.AXIS_AIM = UnityEngine.Input.GetAxisRaw(Bindings.AXIS_AIM_DEF);
        }
        
    }
}
