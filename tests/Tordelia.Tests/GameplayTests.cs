/*
 * Scene tests for gameplay components. Each test builds objects with Make, wires their fields and
 * event listeners before calling SetActive(true), advances the scene with Frames, and then checks
 * component state and counted events. Inputs are fed through StandIn before frames run, so
 * components read them on the following frames. The static helpers Layer and Digger build fixtures
 * that a test needs more than once.
 */
using Tordelia.Framework.Animation;
using Tordelia.Framework.Gameplay;
using Tordelia.Framework.Generic;
using Tordelia.Framework.Input;
using Tordelia.Framework.Locomotion;
using Tordelia.Framework.Rendering;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class GameplayTests : SceneTest
    {
        [Fact]
        public void CollectableAddsItsScoreOnceToABodyWithAScore()
        {
            // The coin is a trigger one unit to the right, in the path of both bodies that start
            // at the origin moving right.
            GameObject coin = Make(1, 0, 0, typeof(BoxCollider), typeof(Tordelia_Collectable));
            coin.GetComponent<BoxCollider>().isTrigger = true;
            coin.GetComponent<Tordelia_Collectable>().properties.score = 10;
            int collected = 0;
            coin.GetComponent<Tordelia_Collectable>().events.OnCollected.AddListener(() => collected++);
            coin.SetActive(true);
            // The player carries a Tordelia_ScoreComponent, so it is the body that can take the
            // coin's score.
            GameObject player = Make(0, 0, 0, typeof(BoxCollider), typeof(Rigidbody), typeof(Tordelia_ScoreComponent));
            player.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
            player.SetActive(true);
            // The stone follows the same path but has no score component; the single OnCollected
            // count below shows it never takes the coin.
            GameObject stone = Make(0, 0, 0, typeof(BoxCollider), typeof(Rigidbody));
            stone.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
            stone.SetActive(true);

            Frames(4);

            // The score is 10, not a multiple of it, so the coin pays out once even though the
            // player overlaps the trigger over several frames.
            Assert.Equal(10, player.GetComponent<Tordelia_ScoreComponent>().properties.score);
            Assert.Equal(1, collected);
        }

        [Fact]
        public void DestroyBlockHidesEmitsTurnsOffAndIsGoneFiveSecondsLater()
        {
            GameObject block = Make(0, 0, 0, typeof(BoxCollider), typeof(Tordelia_MeshRendererDriverComponent),
                typeof(Tordelia_ParticleSystemDriverComponent), typeof(Tordelia_DestructableBlock));
            Tordelia_DestructableBlock destructable = block.GetComponent<Tordelia_DestructableBlock>();
            // The mesh driver is wired into the block by hand before activation, because the test
            // then checks that the block's MeshRenderer gets hidden.
            destructable.component.mesh = block.GetComponent<Tordelia_MeshRendererDriverComponent>();
            block.SetActive(true);

            destructable.DestroyBlock();

            // All three effects are checked straight after the call, with no frame run, so
            // DestroyBlock applies them at once.
            Assert.False(block.GetComponent<MeshRenderer>().enabled);
            Assert.True(block.GetComponent<ParticleSystem>().isPlaying);
            Assert.False(block.GetComponent<BoxCollider>().enabled);
            // Nine half-second frames bring the clock to 4.5 seconds, so the block must still
            // exist. Assert.True(block) relies on Unity's bool conversion, which is false once the
            // object is destroyed.
            Frames(9, 0.5f);
            Assert.True(block);
            // The tenth half-second frame reaches 5.0 seconds, and by then the block is gone.
            Frames(1, 0.5f);
            Assert.False(block);
        }

        [Fact]
        public void ChangeLayerFadesAndRemovesALayerAboveThePlayerAndKeepsOneBelow()
        {
            // The player stays at y 0, so the layer at height 5 is above it and the layer at -3 is
            // below it.
            GameObject player = Make(0, 0, 0);
            player.SetActive(true);
            GameObject manager = Make(0, 0, 0, typeof(Tordelia_MapLayerManager), typeof(Tordelia_MapLayerChangeComponent));
            manager.GetComponent<Tordelia_MapLayerManager>().component.playerTransform = player.transform;
            GameObject above = Layer(manager, 5), below = Layer(manager, -3);
            manager.SetActive(true);

            // Twelve frames after ChangeLayer, the upper layer's FADE_OUT flag is set but the
            // layer still exists. One more frame removes it, so removal lands on the thirteenth
            // frame after the call.
            manager.GetComponent<Tordelia_MapLayerChangeComponent>().ChangeLayer();
            Frames(12);

            Assert.True(above.GetComponentInChildren<Animator>().GetBool("FADE_OUT"));
            Assert.False(below.GetComponentInChildren<Animator>().GetBool("FADE_OUT"));
            Assert.True(above);
            Frames(1);
            Assert.False(above);
            Assert.True(below);
        }

        /// <summary>
        /// Builds a Tordelia_MapLayer at the given height, parented to the manager, with a child
        /// tiles object that carries Tordelia_AnimationDriverComponent. The test reads FADE_OUT
        /// from the Animator found under the layer.
        /// </summary>
        static GameObject Layer(GameObject manager, float height)
        {
            GameObject layer = Make(0, height, 0, typeof(Tordelia_MapLayer));
            layer.transform.parent = manager.transform;
            GameObject tiles = Make(0, height, 0, typeof(Tordelia_AnimationDriverComponent));
            tiles.transform.parent = layer.transform;
            tiles.SetActive(true);
            layer.SetActive(true);
            return layer;
        }

        [Fact]
        public void AimFollowsTheMouseWhileTheAimAxisIsHeldAndHolstersOnRelease()
        {
            // The camera sits 10 units back on z. The aim reads the mouse through it once it is
            // wired into aim.component.cameraSystem.
            GameObject camera = Make(0, 0, -10, typeof(Tordelia_CameraComponent));
            camera.SetActive(true);
            GameObject player = Make(3, 0, 0, typeof(Tordelia_MovementComponent_2D), typeof(Tordelia_AimComponent));
            GameObject sprites = Make(3, 0, 0), pivot = Make(3, 0, 0), cursor = Make(0, 0, 0);
            // The chained assignment parents both sprites and pivot to the player. All three share
            // x 3, so the pivot is where the aim line starts.
            sprites.transform.parent = pivot.transform.parent = player.transform;
            player.GetComponent<Tordelia_MovementComponent_2D>().controller.component.spriteContainer = sprites;
            Tordelia_AimComponent aim = player.GetComponent<Tordelia_AimComponent>();
            aim.component.cameraSystem = camera.GetComponent<Tordelia_CameraComponent>();
            aim.component.pivot = pivot.transform;
            aim.component.cursor = cursor;
            int aims = 0, holsters = 0;
            aim.events.OnAim.AddListener(() => aims++);
            aim.events.OnHolster.AddListener(() => holsters++);
            player.SetActive(true);

            // The Aim axis is held with the mouse set for three frames, yet OnAim is counted only
            // once at the end. So it is raised when aiming starts, not on every frame.
            StandIn.SetAxis("Aim", 1f);
            StandIn.SetMousePosition(new Vector3(240f, 810f, 0f));
            Frames(3);

            // The cursor lands to the left of the player at x 3, which is why the sprites' x scale
            // becomes -1. The pivot's forward is turned to point from the pivot to the cursor.
            Assert.Equal(new Vector3(-6.6666665f, 2.5f, 0f), cursor.transform.position);
            Assert.Equal((cursor.transform.position - pivot.transform.position).normalized, pivot.transform.rotation * Vector3.forward);
            Assert.Equal(-1f, sprites.transform.localScale.x);
            // RenderLine is called directly with the pivot. True enables the player's LineRenderer
            // with point 0 at the pivot and point 1 at the cursor; false disables it again.
            aim.RenderLine(pivot.transform, true);
            Assert.True(player.GetComponent<LineRenderer>().enabled);
            Assert.Equal((pivot.transform.position, cursor.transform.position), (player.GetComponent<LineRenderer>().GetPosition(0), player.GetComponent<LineRenderer>().GetPosition(1)));
            aim.RenderLine(pivot.transform, false);
            Assert.False(player.GetComponent<LineRenderer>().enabled);

            // Releasing the axis for one frame holsters the aim: OnHolster is raised once and the
            // cursor goes back to the origin.
            StandIn.SetAxis("Aim", 0f);
            Frames(1);

            Assert.Equal((1, 1), (aims, holsters));
            Assert.Equal(Vector3.zero, cursor.transform.position);
        }

        [Fact]
        public void HoldingFireDigsTheDestructableBlockBelowOnlyOnce()
        {
            // The destructable block lies one unit below the digger at x 0, and a plain box lies
            // one unit below the digger at x 5. Only one digger therefore has something it can
            // destroy.
            GameObject block = Make(0, -1, 0, typeof(BoxCollider), typeof(Tordelia_DestructableBlock));
            block.SetActive(true);
            GameObject box = Box(5, -1, 0);
            Tordelia_BlockDestructorComponent digger = Digger(0), other = Digger(5);
            int digs = 0;
            digger.events.OnDestroyBlock.AddListener(() => digs++);
            other.events.OnDestroyBlock.AddListener(() => digs++);

            // Fire stays held for three frames, yet digs must be 1. A held button destroys the
            // block below only once, and the digger over the plain box never raises
            // OnDestroyBlock.
            StandIn.SetAxis("Fire", 1f);
            Frames(3);

            Assert.Equal(1, digs);
            Assert.False(block.GetComponent<BoxCollider>().enabled);
            Assert.True(box.GetComponent<BoxCollider>().enabled);
        }

        /// <summary>
        /// Creates a digger at height 0 with its own Tordelia_InputComponent and sets it up through
        /// Caster with a zero vector. Its input is wired before activation, so it reads the Fire
        /// axis from its first frame.
        /// </summary>
        static Tordelia_BlockDestructorComponent Digger(float x)
        {
            GameObject obj = Make(x, 0, 0, typeof(Tordelia_InputComponent), typeof(Tordelia_BlockDestructorComponent));
            Tordelia_BlockDestructorComponent digger = Caster<Tordelia_BlockDestructorComponent>(obj, Vector3.zero);
            digger.component.input = obj.GetComponent<Tordelia_InputComponent>();
            obj.SetActive(true);
            return digger;
        }
    }
}
