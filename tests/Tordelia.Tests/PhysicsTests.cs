/*
 * Scene tests for the counter, collision forwarding, raycast and victory components. Mover builds
 * an active box body at a given x with a given speed along x and a given tag. The tests run frames
 * so these bodies hit or pass through fixed colliders, then compare the ordered list of events
 * that were raised.
 */
using System.Collections.Generic;
using Tordelia.Framework.Math;
using Tordelia.Framework.Physics;
using Tordelia.Framework.Scene;
using Tordelia.Framework.Types;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class PhysicsTests : SceneTest
    {
        /// <summary>
        /// Tag and velocity are set before activation, so the body moves from its first frame.
        /// </summary>
        static GameObject Mover(float x, float speed, string tag = "Untagged")
        {
            GameObject body = Make(x, 0, 0, typeof(BoxCollider), typeof(Rigidbody));
            body.tag = tag;
            body.GetComponent<Rigidbody>().velocity = new Vector3(speed, 0, 0);
            body.SetActive(true);
            return body;
        }

        [Fact]
        public void CounterRaisesItsEventsWithTheNewValueAndMaxOnlyWhenLandedOn()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_Counter));
            Tordelia_Counter counter = obj.GetComponent<Tordelia_Counter>();
            counter.properties.maxValue = 3;
            List<string> raised = new List<string>();
            counter.events.OnAdd.AddListener(v => raised.Add("+" + v));
            counter.events.OnSubtract.AddListener(v => raised.Add("-" + v));
            counter.events.OnMaxValue.AddListener(v => raised.Add("max" + v));
            counter.events.OnReset.AddListener(() => raised.Add("reset"));
            obj.SetActive(true);

            // With a maximum of 3, events carry the new value, not the change. Steps: 0+1 gives
            // +1; +3 gives +4 with no max event because 4 overshoots; -1 lands exactly on 3, so
            // max3 follows -3; -2 gives -1; +1 gives +2; Reset raises reset and leaves 0.
            counter.Increment();
            counter.Add(3);
            counter.Decrement();
            counter.Subtract(2);
            counter.Add(1);
            counter.Reset();

            Assert.Equal(new[] { "+1", "+4", "-3", "max3", "-1", "+2", "reset" }, raised);
            Assert.Equal(0, counter.properties.currentValue);
        }

        [Fact]
        public void CollisionComponentForwardsEnterStayAndExitForCollisionsTriggersAnd2D()
        {
            // The wall at x 2 is solid and the gate at (2, 5, 0) is a trigger. The ball at y 0
            // therefore collides, and the visitor moved to y 5 passes through the gate.
            GameObject wall = Make(2, 0, 0, typeof(BoxCollider), typeof(Tordelia_CollisionComponent)), gate = Make(2, 5, 0, typeof(BoxCollider), typeof(Tordelia_CollisionComponent));
            gate.GetComponent<BoxCollider>().isTrigger = true;
            List<string> raised = new List<string>();
            Tordelia_CollisionComponent.Events walls = wall.GetComponent<Tordelia_CollisionComponent>().events, gates = gate.GetComponent<Tordelia_CollisionComponent>().events;
            walls.OnCollisionEnter.AddListener(c => raised.Add("enter " + c.gameObject.name));
            walls.OnCollisionStay.AddListener(c => raised.Add("stay"));
            walls.OnCollisionExit.AddListener(c => raised.Add("exit"));
            gates.OnTriggerEnter.AddListener(c => raised.Add("trigger enter " + c.gameObject.name));
            gates.OnTriggerStay.AddListener(c => raised.Add("trigger stay"));
            gates.OnTriggerExit.AddListener(c => raised.Add("trigger exit"));
            walls.OnCollisionEnter2D.AddListener(c => raised.Add("enter2D"));
            walls.OnCollisionStay2D.AddListener(c => raised.Add("stay2D"));
            walls.OnCollisionExit2D.AddListener(c => raised.Add("exit2D"));
            walls.OnTriggerEnter2D.AddListener(c => raised.Add("trigger enter2D"));
            walls.OnTriggerStay2D.AddListener(c => raised.Add("trigger stay2D"));
            walls.OnTriggerExit2D.AddListener(c => raised.Add("trigger exit2D"));
            wall.SetActive(true);
            gate.SetActive(true);
            Mover(0, 5f).name = "ball";
            GameObject visitor = Mover(0, 5f);
            visitor.name = "visitor";
            visitor.transform.position = new Vector3(0, 5, 0);

            // Over eight frames the 3D events interleave: enter with trigger enter, two stay
            // pairs, then exit with trigger exit.
            Frames(8);
            // These 3D bodies raise no 2D events, so each 2D handler is called directly on the
            // wall with SendMessage, in order. The 2D trigger listeners are registered on the
            // wall, not on the gate.
            foreach (string message in new[] { "OnCollisionEnter2D", "OnCollisionStay2D", "OnCollisionExit2D" })
            {
                wall.SendMessage(message, new Collision2D { gameObject = visitor });
            }
            foreach (string message in new[] { "OnTriggerEnter2D", "OnTriggerStay2D", "OnTriggerExit2D" })
            {
                wall.SendMessage(message, visitor.AddComponent<Collider2D>());
            }

            Assert.Equal(new[] { "enter ball", "trigger enter visitor", "stay", "trigger stay", "stay", "trigger stay", "exit", "trigger exit",
                "enter2D", "stay2D", "exit2D", "trigger enter2D", "trigger stay2D", "trigger exit2D" }, raised);
        }

        [Fact]
        public void RaycastOfTypeUpdateHitsABoxWithinRangeOnTheMask()
        {
            GameObject caster = Make(0, 0, 0, typeof(Tordelia_RaycastComponent));
            // Caster sets the raycaster to cast to the right. The Update type casts on every
            // frame, within a range of 2 units.
            Tordelia_RaycastComponent raycaster = Caster<Tordelia_RaycastComponent>(caster, Vector3.right);
            raycaster.properties.type = Tordelia_ScriptCallbackType.Update;
            raycaster.properties.castRange = 2f;
            List<bool> hits = new List<bool>();
            List<Collider> targets = new List<Collider>();
            raycaster.events.OnRaycastHit.AddListener(h => hits.Add(h));
            raycaster.events.OnRaycastHitTarget.AddListener(h => targets.Add(h.collider));
            caster.SetActive(true);
            GameObject box = Box(2, 0, 0);

            // Frame one hits the box at x 2. At x 3 the box is out of range. Back at x 2 but on
            // layer 2, Unity's Ignore Raycast layer, it is missed. OnRaycastHit reports true or
            // false on every frame, while OnRaycastHitTarget fires only on the hit.
            Frames(1);
            box.transform.position = new Vector3(3, 0, 0);
            Frames(1);
            box.transform.position = new Vector3(2, 0, 0);
            box.layer = 2;
            Frames(1);

            Assert.Equal(new[] { true, false, false }, hits);
            Assert.Equal(new Collider[] { box.GetComponent<BoxCollider>() }, targets);
        }

        [Fact]
        public void VictoryComesOnlyFromAPlayerCollision()
        {
            GameObject goal = Make(2, 0, 0, typeof(BoxCollider), typeof(Tordelia_VictoryComponent));
            int wins = 0;
            goal.GetComponent<Tordelia_VictoryComponent>().events.OnWin.AddListener(() => wins++);
            goal.SetActive(true);

            // An Enemy-tagged body reaches the goal first and must not win. Only the later
            // Player-tagged body raises OnWin, exactly once.
            Mover(0, 10f, "Enemy");
            Frames(2);
            Assert.Equal(0, wins);
            Mover(0, 10f, "Player");
            Frames(2);
            Assert.Equal(1, wins);
        }
    }
}
