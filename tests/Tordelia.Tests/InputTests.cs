/*
 * Tests for input reading. StandIn sets axes, keys and the mouse position, one or more frames run,
 * and then the bindings or the key tracker's events and counters are compared.
 */
using System.Collections.Generic;
using Tordelia.Framework.Input;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class InputTests : SceneTest
    {
        [Fact]
        public void AxesAndMouseReachTheBindings()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_InputComponent));
            obj.SetActive(true);
            StandIn.SetAxis("Horizontal", 1f);
            StandIn.SetAxis("Vertical", -1f);
            StandIn.SetAxis("Jump", 1f);
            StandIn.SetAxis("Fire", 1f);
            StandIn.SetAxis("Aim", 1f);
            StandIn.SetMousePosition(new Vector3(30f, 40f, 0f));

            Frames(1);

            // After one frame, each named axis appears in its binding field, and the mouse
            // position comes through unchanged.
            Tordelia_InputComponent.Bindings bindings = obj.GetComponent<Tordelia_InputComponent>().bindings;
            Assert.Equal((1f, -1f, 1f, 1f, 1f), (bindings.AXIS_HORIZONTAL, bindings.AXIS_VERTICAL, bindings.AXIS_JUMP, bindings.AXIS_FIRE, bindings.AXIS_AIM));
            Assert.Equal(new Vector3(30f, 40f, 0f), bindings.AXIS_MOUSEPOSITION);
        }

        [Fact]
        public void TrackerRaisesKeyDownOnceAndHeldEveryFrameAndCountsPresses()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_InputTracker));
            Tordelia_InputTracker tracker = obj.GetComponent<Tordelia_InputTracker>();
            List<KeyCode> down = new List<KeyCode>(), held = new List<KeyCode>();
            tracker.events.OnKeyDown.AddListener(k => down.Add(k));
            tracker.events.OnKeyHeld.AddListener(k => held.Add(k));
            obj.SetActive(true);

            // Key timeline: W is held three frames, released for one, pressed for one, then
            // swapped for D in the same frame.
            StandIn.SetKey(KeyCode.W, true);
            Frames(3);
            StandIn.SetKey(KeyCode.W, false);
            Frames(1);
            StandIn.SetKey(KeyCode.W, true);
            Frames(1);
            StandIn.SetKey(KeyCode.W, false);
            StandIn.SetKey(KeyCode.D, true);
            Frames(1);

            // OnKeyDown fires only on the first frame of each press, while OnKeyHeld fires on
            // every pressed frame including that first one. So W held for three frames gives three
            // held entries, and each later one-frame press gives one.
            Assert.Equal(new[] { KeyCode.W, KeyCode.W, KeyCode.D }, down);
            Assert.Equal(new[] { KeyCode.W, KeyCode.W, KeyCode.W, KeyCode.W, KeyCode.D }, held);
            // The key log counts presses per key, not held frames, and keyCounter totals them: two
            // W presses plus one D press make 3.
            Assert.Equal(2u, tracker.GetKeyLog()[KeyCode.W]);
            Assert.Equal(1u, tracker.GetKeyLog()[KeyCode.D]);
            Assert.Equal(3u, tracker.transient.keyCounter);
        }
    }
}
