/*
 * Scene tests for the movement components: axis lock, linear motion, the platformer, the
 * grid-stepping top-down mover, the speed limiter and teleporters. Each test sets fields or inputs
 * before activation or between Frames calls. It then checks positions, velocities and event counts
 * against worked values.
 */
using Tordelia.Framework.Locomotion;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class LocomotionTests : SceneTest
    {
        [Fact]
        public void AxisLockSnapsLockedAxesEachFrame()
        {
            GameObject obj = Make(3, 2, 1, typeof(Tordelia_AxisLockComponent));
            Tordelia_AxisLockComponent.Axis axis = obj.GetComponent<Tordelia_AxisLockComponent>().axis;
            // Only X and Z are locked, so the lock position's Y of 9 is ignored. The start (3, 2,
            // 1) becomes (0, 2, 5) on the first frame.
            axis.X = axis.Z = true;
            axis.position = new Vector3(0, 9, 5);
            obj.SetActive(true);

            Frames(1);
            Assert.Equal(new Vector3(0, 2, 5), obj.transform.position);
            // Moving the object by hand shows the lock is applied again every frame: only the free
            // Y of 6 survives.
            obj.transform.position = new Vector3(4, 6, 1);
            Frames(1);
            Assert.Equal(new Vector3(0, 6, 5), obj.transform.position);
        }

        [Fact]
        public void LinearMotionMovesAndFacesTheDirectionUntilItsTimerStops()
        {
            GameObject free = Make(0, 0, 0, typeof(Tordelia_LinearMotionComponent)), timed = Make(0, 5, 0, typeof(Tordelia_LinearMotionComponent));
            foreach (GameObject obj in new[] { free, timed })
            {
                obj.GetComponent<Tordelia_LinearMotionComponent>().Set_Direction(Vector3.right);
                obj.GetComponent<Tordelia_LinearMotionComponent>().Set_Speed(5f);
            }
            Tordelia_LinearMotionComponent.Properties timer = timed.GetComponent<Tordelia_LinearMotionComponent>().properties;
            timer.timer = true;
            timer.duration = 1f;
            int finished = 0;
            timed.GetComponent<Tordelia_LinearMotionComponent>().events.OnTimerFinish.AddListener(() => finished++);
            free.SetActive(true);
            timed.SetActive(true);

            // Eight frames of 0.25 seconds make 2 seconds, so the free mover at speed 5 goes 10
            // units right and faces its direction. The timed mover stops at x 5 when its 1-second
            // duration ends and raises OnTimerFinish once.
            Frames(8, 0.25f);

            Assert.Equal(new Vector3(10, 0, 0), free.transform.position);
            Assert.Equal(Vector3.right, free.transform.rotation * Vector3.forward);
            Assert.Equal(new Vector3(5, 5, 0), timed.transform.position);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void LinearMotionOfTypeRigidbodyMovesTheBodyItFindsOrAddsAtItsSpeedUntilItsTimerStops()
        {
            GameObject found = Make(0, 0, 0, typeof(Rigidbody), typeof(Tordelia_LinearMotionComponent)), bare = Make(0, 0, 0, typeof(Tordelia_LinearMotionComponent));
            foreach (GameObject obj in new[] { found, bare })
            {
                // In Rigidbody mode the component drives velocity instead of position: direction
                // up times speed 2 gives (0, 2, 0).
                obj.GetComponent<Tordelia_LinearMotionComponent>().properties.physics = Tordelia_LinearMotionComponent.Properties.PhysicsType.Rigidbody;
                obj.GetComponent<Tordelia_LinearMotionComponent>().Set_Direction(Vector3.up);
                obj.GetComponent<Tordelia_LinearMotionComponent>().Set_Speed(2f);
            }
            // bare was given no Rigidbody, yet one is read after the frames. Its 0.15-second timer
            // runs out within the two frames, leaving its velocity at zero.
            bare.GetComponent<Tordelia_LinearMotionComponent>().properties.timer = true;
            bare.GetComponent<Tordelia_LinearMotionComponent>().properties.duration = 0.15f;
            found.SetActive(true);
            bare.SetActive(true);

            Frames(2);

            Assert.Equal(new Vector3(0, 2, 0), found.GetComponent<Rigidbody>().velocity);
            Assert.Equal(Vector3.zero, bare.GetComponent<Rigidbody>().velocity);
            Assert.Equal(Vector3.up, found.transform.rotation * Vector3.forward);
        }

        [Fact]
        public void PlatformerWalksAndJumpsOnTheGroundAndJumpsInTheAirUpToItsCount()
        {
            // A wide box one unit below serves as the ground. Gravity scale is set to 0 below, so
            // only the test and the jumps change vertical speed.
            Box(0, -1, 0, 99f);
            GameObject player = Make(0, 0, 0, typeof(Tordelia_MovementComponent_2D)), sprites = Make(0, 0, 0, typeof(Animator));
            sprites.transform.parent = player.transform;
            // The sprites start mirrored at an x scale of -1, so the walk can be seen to turn them
            // to face right.
            sprites.transform.localScale = new Vector3(-1, 1, 1);
            sprites.SetActive(true);
            Tordelia_MovementComponent_2D movement = Caster<Tordelia_MovementComponent_2D>(player, Vector3.down);
            movement.controller.component.spriteContainer = sprites;
            movement.controller.locomotion.gravity_Scale = 0f;
            int walkedRight = 0, jumped = 0;
            movement.controller.events.OnWalkRight.AddListener(() => walkedRight++);
            movement.controller.events.OnJump.AddListener(() => jumped++);
            player.SetActive(true);
            Rigidbody body = player.GetComponent<Rigidbody>();

            StandIn.SetAxis("Horizontal", 1f);
            // One frame of Horizontal 1 sets horizontal speed to 17.5, turns the sprites to scale
            // 1, sets WalkX to 1 and raises OnWalkRight once.
            Frames(1);
            StandIn.SetAxis("Horizontal", 0f);
            Assert.Equal(17.5f, body.velocity.x);
            Assert.Equal((1f, 1), (sprites.transform.localScale.x, sprites.GetComponent<Animator>().GetInteger("WalkX")));
            Assert.Equal(1, walkedRight);

            float[] jumps = new float[4];
            // Each pass zeroes velocity, presses Jump for a frame and records the vertical speed.
            // It then sets an upward speed of 10 and releases Jump for a frame, so the next press
            // counts as a new one.
            for (int i = 0; i < 4; i++)
            {
                body.velocity = Vector3.zero;
                StandIn.SetAxis("Jump", 1f);
                Frames(1);
                jumps[i] = body.velocity.y;
                body.velocity = new Vector3(0, 10, 0);
                StandIn.SetAxis("Jump", 0f);
                Frames(1);
            }
            // The first press gives 450 and the second gives 900; after that no jump happens.
            // OnJump is raised twice in all, and the zeroed speed stays 0 on the third and fourth
            // presses.
            Assert.Equal(new[] { 450f, 900f, 0f, 0f }, jumps);
            Assert.Equal(2, jumped);
        }

        [Fact]
        public void TopDownStepsOneCellAlongItsLayoutUnlessBlockedAndFallsWithNothingBelow()
        {
            // A floor slab under y 0 serves the flipped mover, and a wall behind z 0 at x 50
            // serves the flat one. The box at (1, 0, 1) sits in the flipped mover's way.
            Box(0, -1, 0, 99f, 1f, 99f);
            Box(50, 0, -1, 99f, 99f, 1f);
            Box(1, 0, 1);
            GameObject flipped = Make(0, 0, 0, typeof(Tordelia_MovementComponent_TopDown)), flat = Make(50, 0, 0, typeof(Tordelia_MovementComponent_TopDown));
            Tordelia_MovementComponent_TopDown mover = Caster<Tordelia_MovementComponent_TopDown>(flipped, Vector3.zero);
            Caster<Tordelia_MovementComponent_TopDown>(flat, Vector3.zero);
            mover.controller.locomotion.useFlipYZ = true;
            int right = 0, any = 0;
            mover.events.OnWalkRight.AddListener(() => right++);
            mover.events.OnWalkAny.AddListener(() => any++);
            flipped.SetActive(true);
            flat.SetActive(true);

            StandIn.SetAxis("Horizontal", 1f);
            // The move point jumps a whole cell to (1, 0, 0) at once. The body covers half of that
            // cell in the first frame and arrives after two more; only the flipped mover's events
            // are counted.
            Frames(1);
            StandIn.SetAxis("Horizontal", 0f);
            Assert.Equal(new Vector3(1, 0, 0), mover.controller.locomotion.movePoint.position);
            Assert.Equal(new Vector3(0.5f, 0, 0), flipped.transform.position);
            Frames(2);
            Assert.Equal(new Vector3(1, 0, 0), flipped.transform.position);
            Assert.Equal((1, 1), (right, any));

            // Vertical 1 would step the flipped mover onto (1, 0, 1), which the box blocks, so it
            // stays at (1, 0, 0). The flat mover steps in y instead, from (51, 0, 0) to (51, 1,
            // 0).
            StandIn.SetAxis("Vertical", 1f);
            Frames(1);
            StandIn.SetAxis("Vertical", 0f);
            Frames(2);
            Assert.Equal(new Vector3(1, 0, 0), flipped.transform.position);
            Assert.Equal(new Vector3(51, 1, 0), flat.transform.position);

            // At z 60 the flipped mover is beyond the floor slab, so with nothing below it drops
            // one unit to y -1.
            flipped.transform.position = mover.controller.locomotion.movePoint.position = new Vector3(0, 0, 60);
            Frames(2);
            Assert.Equal(new Vector3(0, -1, 60), flipped.transform.position);
        }

        [Fact]
        public void SpeedLimiterClampsTheLimitedAxesInLateUpdate()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_SpeedLimiterComponent));
            Tordelia_SpeedLimiterComponent.Properties limits = obj.GetComponent<Tordelia_SpeedLimiterComponent>().properties;
            // Only X and Y are limited, so velocity (10, -10, 3) is clamped to (2, -4, 3). Each
            // sign is kept, and Z's limit of 1 is not applied.
            limits.LimitX = limits.LimitY = true;
            limits.limit = new Vector3(2, 4, 1);
            obj.GetComponent<Rigidbody>().velocity = new Vector3(10, -10, 3);
            obj.SetActive(true);

            Frames(1);

            Assert.Equal(new Vector3(2, -4, 3), obj.GetComponent<Rigidbody>().velocity);
        }

        [Fact]
        public void TeleporterSendsATopDownMoverToItsLinkWhichTurnsOffUntilTheMoverLeaves()
        {
            Box(0, -1, 0, 99f, 1f, 99f);
            // Pads A and B are linked to each other; pad C at x 12 has no link. All three pads are
            // put on layer 1.
            GameObject padA = Make(2, 0, 0, typeof(BoxCollider), typeof(Tordelia_Teleporter)), padB = Make(10, 0, 0, typeof(BoxCollider), typeof(Tordelia_Teleporter)), padC = Make(12, 0, 0, typeof(BoxCollider), typeof(Tordelia_Teleporter));
            padA.GetComponent<Tordelia_Teleporter>().component.otherTeleport = padB.GetComponent<Tordelia_Teleporter>();
            padB.GetComponent<Tordelia_Teleporter>().component.otherTeleport = padA.GetComponent<Tordelia_Teleporter>();
            foreach (GameObject pad in new[] { padA, padB, padC })
            {
                pad.layer = 1;
                pad.SetActive(true);
            }
            GameObject mover = Make(0, 0, 0, typeof(BoxCollider), typeof(Tordelia_MovementComponent_TopDown));
            mover.tag = "Player";
            Caster<Tordelia_MovementComponent_TopDown>(mover, Vector3.zero).controller.locomotion.useFlipYZ = true;
            mover.SetActive(true);
            Transform movePoint = mover.GetComponent<Tordelia_MovementComponent_TopDown>().controller.locomotion.movePoint;

            // Trace: two steps right reach pad A at x 2, which sends the mover to B at x 10, and B
            // turns off. The next step leaves B, and the fourth reaches C at x 12, where nothing
            // happens. Two steps back reach B, now on again, which returns the mover to A at x 2.
            float[] steps = { 1f, 1f, 1f, 1f, -1f, -1f };
            for (int i = 0; i < steps.Length; i++)
            {
                StandIn.SetAxis("Horizontal", steps[i]);
                Frames(1);
                StandIn.SetAxis("Horizontal", 0f);
                // Three frames with the axis released let each one-cell step finish before the
                // next one starts.
                Frames(3);
                if (i == 1)
                {
                    Assert.Equal(new Vector3(10, 0, 0), mover.transform.position);
                    // The move point is moved to the link along with the body. B stays off while
                    // the mover stands on it, so the mover is not sent straight back.
                    Assert.Equal(new Vector3(10, 0, 0), movePoint.position);
                    Assert.False(padB.GetComponent<Tordelia_Teleporter>().enabled);
                }
                if (i == 3)
                {
                    Assert.Equal(new Vector3(12, 0, 0), mover.transform.position);
                }
            }

            Assert.Equal(new Vector3(2, 0, 0), mover.transform.position);
        }
    }
}
