/*
 * Gives Rigidbody2D an explosion push like the 3D Rigidbody method, driving the body away from a
 * point with force that falls off linearly to zero at the radius.
 */
using UnityEngine;

namespace Tordelia.Extensions
{
    public static class Tordelia_Rigidbody2DExt
    {
        public static void AddExplosionForce(this Rigidbody2D rb, float explosionForce, Vector2 explosionPosition, float explosionRadius, float upwardsModifier = 0.0f, ForceMode2D mode = ForceMode2D.Force)
        {
            Vector2 explosionDir = rb.position - explosionPosition;
            // Distance as a fraction of the radius: a radius of 10 and a distance of 4 give 0.4,
            // so the force below is 60% of explosionForce. Lerp clamps, so a body past the radius
            // gets zero.
            float explosionDistance = explosionDir.magnitude / explosionRadius;

            if (upwardsModifier == 0)
                explosionDir.Normalize();
            else
            {
                // Adding the modifier before normalising lifts the push upward while keeping the
                // direction's length at one.
                explosionDir.y += upwardsModifier;
                explosionDir.Normalize();
            }
            rb.AddForce(Mathf.Lerp(0, explosionForce, 1 - explosionDistance) * explosionDir, mode);
        }
    }
}
