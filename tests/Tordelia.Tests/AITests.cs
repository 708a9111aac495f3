/*
 * Checks how Tordelia_AI_Base chooses grid steps and walks them. Each test lays out boxes with Box
 * and makes an AI through the AI helper. It then calls GenerateInput and reads
 * aicontroller.locomotion.movePoint, sometimes running Frames to watch the body, its child
 * Animator and its move and idle events follow. A Random.InitState seed makes the chosen step
 * repeatable, so the same seed can be replayed after the surroundings change. useFlipYZ decides
 * which plane the steps lie in.
 */
using Tordelia.Framework.AI;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class AITests : SceneTest
    {
        /// <summary>
        /// Makes the AI with Caster aimed at Vector3.zero and sets useFlipYZ before the object is
        /// activated. Each caller calls SetActive(true) itself afterwards.
        /// </summary>
        static Tordelia_AI_Base AI(float x, float y, float z, bool useFlipYZ)
        {
            Tordelia_AI_Base ai = Caster<Tordelia_AI_Base>(Make(x, y, z, typeof(Tordelia_AI_Base)), Vector3.zero);
            ai.aicontroller.locomotion.useFlipYZ = useFlipYZ;
            return ai;
        }

        [Fact]
        public void GenerateInputStepsOneCellAndTheBodyGlidesThere()
        {
            Box(0, -1, 0, 41f, 1f, 41f);
            Tordelia_AI_Base ai = AI(0, 0, 0, true);
            GameObject sprite = Make(0, 0, 0, typeof(Animator));
            sprite.transform.parent = ai.transform;
            sprite.SetActive(true);
            ai.gameObject.SetActive(true);
            Animator animator = sprite.GetComponent<Animator>();
            int moving = 0, idle = 0;
            ai.events.OnMoveUpdate.AddListener(() => moving++);
            ai.events.OnIdleUpdate.AddListener(() => idle++);

            // Seed 3 fixes the random choice. The same seed is replayed further down, so the
            // second GenerateInput faces the same draw once the cells around the AI are filled.
            Random.InitState(3);
            ai.GenerateInput();
            Vector3 step = ai.aicontroller.locomotion.movePoint.position;
            Frames(1, 0.05f);

            // A step is exactly one cell: the larger of |x| and |z| is 1 (a diagonal such as
            // (1,0,-1) also passes), and it never moves on y.
            Assert.Equal(1f, System.Math.Max(System.Math.Abs(step.x), System.Math.Abs(step.z)));
            Assert.Equal(0f, step.y);
            Assert.Equal(Tordelia_AI_Base.AIController.State.Moving, ai.aicontroller.state);
            Assert.True(animator.GetBool("bMoving"));
            // WalkX and WalkZ carry the step's direction as integers, so a step to (1,0,-1) would
            // give 1 and -1.
            Assert.Equal((int)step.x, animator.GetInteger("WalkX"));
            Assert.Equal((int)step.z, animator.GetInteger("WalkZ"));
            // Over four frames of 0.05 s in all, the body must reach the move point exactly and
            // return to Idle. In that time OnMoveUpdate fires three times and OnIdleUpdate once.
            Frames(3, 0.05f);
            Assert.Equal(step, ai.transform.position);
            Assert.Equal(Tordelia_AI_Base.AIController.State.Idle, ai.aicontroller.state);
            Assert.False(animator.GetBool("bMoving"));
            Assert.Equal(0, animator.GetInteger("WalkX") | animator.GetInteger("WalkY") | animator.GetInteger("WalkZ"));
            Assert.Equal((3, 1), (moving, idle));

            // Boxes fill all nine cells at y 0 around and on the reached cell, so every neighbour
            // is blocked. Replaying seed 3 must then leave the move point where the AI already
            // stands.
            for (int x = -1; x <= 1; x++)
            {
                for (int z = -1; z <= 1; z++)
                {
                    Box(step.x + x, 0, step.z + z);
                }
            }
            Random.InitState(3);
            ai.GenerateInput();
            Assert.Equal(step, ai.aicontroller.locomotion.movePoint.position);
        }

        [Fact]
        public void StepsLieInTheLayoutsPlaneAndNeverAlongTheFallAxis()
        {
            // One box is thin along z behind the flat AI and one is thin along y under the flipped
            // AI, 100 units apart, so each AI has its own surface.
            Box(0, 0, -1, 41f, 41f, 1f);
            Box(100, -1, 0, 41f, 1f, 41f);
            Tordelia_AI_Base flat = AI(0, 0, 0, false), flipped = AI(100, 0, 0, true);
            flat.gameObject.SetActive(true);
            flipped.gameObject.SetActive(true);
            Random.InitState(7);
            bool flatMovedOnY = false, flippedMovedOnZ = false;

            // Thirty draws from seed 7 must move the flat AI on y and the flipped AI on z at least
            // once. The flat AI must never leave z = 0, and the flipped AI must never leave y = 0.
            for (int i = 0; i < 30; i++)
            {
                flat.GenerateInput();
                flipped.GenerateInput();
                flatMovedOnY |= flat.aicontroller.locomotion.movePoint.position.y != 0f;
                flippedMovedOnZ |= flipped.aicontroller.locomotion.movePoint.position.z != 0f;
                Assert.Equal(0f, flat.aicontroller.locomotion.movePoint.position.z);
                Assert.Equal(0f, flipped.aicontroller.locomotion.movePoint.position.y);
            }
            Assert.True(flatMovedOnY && flippedMovedOnZ);
        }

        [Fact]
        public void WithNothingBelowTheMovePointFallsOneCellFromWhereItIs()
        {
            // No boxes exist in this test, so with useFlipYZ false the move point is expected one
            // cell down along z: (5,0,3) becomes (5,0,2).
            Tordelia_AI_Base ai = AI(5, 0, 3, false);
            ai.gameObject.SetActive(true);

            ai.GenerateInput();

            Assert.Equal(new Vector3(5, 0, 2), ai.aicontroller.locomotion.movePoint.position);
        }
    }
}
