/*
 * Tests for the rendering helpers: camera follow modes and shake, the particle driver, sprite
 * flips and the line renderer lookup. Camera builds an active camera at (0, 2, -10) with the given
 * behaviour, so several cameras can follow the same target side by side.
 */
using Tordelia.Framework.Rendering;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class RenderingTests : SceneTest
    {
        static Tordelia_CameraComponent Camera(Tordelia_CameraComponent.Properties.Behaviour behaviour)
        {
            GameObject obj = Make(0, 2, -10, typeof(Tordelia_CameraComponent));
            obj.GetComponent<Tordelia_CameraComponent>().properties.behaviour = behaviour;
            obj.SetActive(true);
            return obj.GetComponent<Tordelia_CameraComponent>();
        }

        [Fact]
        public void CameraKeepsItsOffsetToTheTaggedTargetAndShakesBackToItsPlace()
        {
            GameObject player = Make(0, 0, 0);
            player.tag = "Player";
            player.SetActive(true);
            Tordelia_CameraComponent lerp = Camera(Tordelia_CameraComponent.Properties.Behaviour.Lerp), slerp = Camera(Tordelia_CameraComponent.Properties.Behaviour.Slerp), passive = Camera(Tordelia_CameraComponent.Properties.Behaviour.Passive);

            // On activation the camera takes the Player-tagged object as its target. It stores
            // target minus camera position, (0,0,0) - (0,2,-10) = (0,-2,10), as its offset.
            Assert.Same(player.transform, lerp.properties.target);
            Assert.Equal(new Vector3(0, -2, 10), lerp.properties.offset);
            // Moving the player to x 4 makes the follow goal (4,0,0) - (0,-2,10) = (4, 2, -10).
            player.transform.position = new Vector3(4, 0, 0);
            Frames(1);
            float lerpGap = Vector3.Distance(lerp.transform.position, new Vector3(4, 2, -10)), slerpGap = Vector3.Distance(slerp.transform.position, new Vector3(4, 2, -10));
            Frames(1);
            // Lerp and Slerp each close at least a tenth of the remaining gap per frame without
            // arriving, while Passive does not move at all.
            Assert.InRange(Vector3.Distance(lerp.transform.position, new Vector3(4, 2, -10)), 0.01f, lerpGap * 0.9f);
            Assert.InRange(Vector3.Distance(slerp.transform.position, new Vector3(4, 2, -10)), 0.01f, slerpGap * 0.9f);
            Assert.Equal(new Vector3(0, 2, -10), passive.transform.position);

            // Passive is moved by hand first, so the shake can be seen to return to (20, 2, -10)
            // rather than to its starting place.
            passive.transform.position = new Vector3(20, 2, -10);
            passive.CameraShake(1f, 0.5f);
            Frames(2);
            // Two frames in, the camera is displaced by a nonzero amount within 1.5; four frames
            // later it is back at that spot exactly.
            Assert.InRange(Vector3.Distance(passive.transform.position, new Vector3(20, 2, -10)), 0.0001f, 1.5f);
            Frames(4);
            Assert.Equal(new Vector3(20, 2, -10), passive.transform.position);
        }

        [Fact]
        public void ParticleDriverEmitsOnceOrSingleParticles()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_ParticleSystemDriverComponent));
            obj.SetActive(true);
            Tordelia_ParticleSystemDriverComponent driver = obj.GetComponent<Tordelia_ParticleSystemDriverComponent>();
            ParticleSystem particles = obj.GetComponent<ParticleSystem>();
            int emits = 0;
            driver.events.OnEmit.AddListener(() => emits++);

            driver.Emit();
            // Emit turns looping off and starts playing. Emit_Single(3) adds exactly three
            // particles, and both calls raise OnEmit.
            Assert.False(particles.main.loop);
            Assert.True(particles.isPlaying);
            driver.Emit_Single(3);
            Assert.Equal(3, particles.particleCount);
            Assert.Equal(2, emits);
        }

        [Fact]
        public void SpriteFlipsToggleWithoutArgumentsAndSetWithThem()
        {
            GameObject obj = Make(0, 0, 0, typeof(SpriteRenderer), typeof(Tordelia_SpriteRenderer));
            Tordelia_SpriteRenderer sprite = obj.GetComponent<Tordelia_SpriteRenderer>();
            sprite.component.spriteRenderer = obj.GetComponent<SpriteRenderer>();
            obj.SetActive(true);

            // With no argument each flip toggles; with true it sets. So SpriteFlipY(true) leaves
            // flipY true rather than toggling it off, and SpriteFlipX(true) sets flipX back after
            // the toggle cleared it.
            sprite.SpriteFlipX();
            sprite.SpriteFlipY();
            Assert.True(sprite.component.spriteRenderer.flipX && sprite.component.spriteRenderer.flipY);
            sprite.SpriteFlipX();
            sprite.SpriteFlipY(true);
            Assert.False(sprite.component.spriteRenderer.flipX);
            Assert.True(sprite.component.spriteRenderer.flipY);
            sprite.SpriteFlipX(true);
            Assert.True(sprite.component.spriteRenderer.flipX);
        }

        [Fact]
        public void LineRendererComponentFindsItsLineRenderer()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_LineRendererComponent));
            obj.SetActive(true);

            // The component's lineRenderer field must be the same LineRenderer that sits on its
            // object, though only the component type was passed to Make.
            Assert.Same(obj.GetComponent<LineRenderer>(), obj.GetComponent<Tordelia_LineRendererComponent>().component.lineRenderer);
        }
    }
}
