/*
 * Flips a SpriteRenderer that must be assigned in the Inspector, since nothing looks it up.
 */
using Tordelia.Engine;
using UnityEngine;

namespace Tordelia.Framework.Rendering
{
    public class Tordelia_SpriteRenderer : Tordelia_MonoBehaviour
    {
        [System.Serializable]
        public class Components
        {
            public SpriteRenderer spriteRenderer;
        }

        public Components component = new Components();

        /// <summary>
        /// A call with no argument binds to this toggle rather than to the overload with an
        /// optional parameter, which C# ranks lower; that overload sets the flag explicitly.
        /// </summary>
        public void SpriteFlipX()
        {
            component.spriteRenderer.flipX = !component.spriteRenderer.flipX;
        }

        public void SpriteFlipX(bool flip = false)
        {
            component.spriteRenderer.flipX = flip;
        }

        public void SpriteFlipY()
        {
            component.spriteRenderer.flipY = !component.spriteRenderer.flipY;
        }

        public void SpriteFlipY(bool flip = false)
        {
            component.spriteRenderer.flipY = flip;
        }
    }
}
