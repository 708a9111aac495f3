/*
 * Checks the event order of the tick generator and timer components under fixed 0.25-second
 * frames. Each object is configured and wired to listeners before SetActive(true), and then Frames
 * advances time. The listeners append labels, with the time or value, to a list that one assertion
 * compares.
 */
using System.Collections.Generic;
using Tordelia.Framework.Time;
using Tordelia.Framework.Types;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class TimeTests : SceneTest
    {
        [Fact]
        public void TickGeneratorAlternatesPingAndPongEachFollowedByATick()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_TickGenerator));
            Tordelia_TickGenerator ticker = obj.GetComponent<Tordelia_TickGenerator>();
            ticker.properties.type = Tordelia_ScriptCallbackType.Update;
            ticker.properties.pingInterval = 0.5f;
            ticker.properties.pongInterval = 0.25f;
            List<string> raised = new List<string>();
            ticker.events.OnPing.AddListener(() => raised.Add("ping@" + Time.time));
            ticker.events.OnPong.AddListener(() => raised.Add("pong@" + Time.time));
            ticker.events.OnTick.AddListener(() => raised.Add("tick"));
            obj.SetActive(true);

            Frames(7, 0.25f);
            // Seven frames end at Time.time 1.75. The pong follows the ping by 0.25, the next ping
            // follows the pong by 0.75, and each is followed by exactly one tick.
            Assert.Equal(new[] { "ping@0.75", "tick", "pong@1", "tick", "ping@1.75", "tick" }, raised);

            // Reset(1) is expected to select the Pong phase and zero the elapsed time.
            ticker.Reset(1);
            Assert.Equal((Tordelia_TickGenerator.Properties.PingPong.Pong, 0f), (ticker.properties.pingPong, ticker.properties.currentTime));
        }

        [Fact]
        public void TimerOfTypeInitTicksFinishesInOrderAndLoopsOnlyWhenAsked()
        {
            List<string> raised = new List<string>();
            // Only the looping timer's list is checked; the single timer's events go to a list
            // that is thrown away.
            Tordelia_Timer looping = Timer(true, raised), single = Timer(false, new List<string>());

            Frames(3, 0.25f);

            // Init starts the timer on activation. The tick at 0.5 reaches timerMax, and the
            // looping timer then runs finish, stop, reset and start again in the same sequence.
            Assert.Equal(new[] { "start", "tick 0.25", "tick 0.5", "finish 0.5", "stop", "reset", "start" }, raised);
            Assert.True(looping.properties.bTimerStarted);
            Assert.False(single.properties.bTimerStarted);
            // The looping timer counts again from zero, while the stopped one stays at 0.
            Frames(1, 0.25f);
            Assert.Equal((0.25f, 0f), (looping.properties.timerCurrent, single.properties.timerCurrent));
        }

        /// <summary>
        /// Builds and activates a 0.5-second timer driven by the Init callback, whose five events
        /// append labels to raised.
        /// </summary>
        static Tordelia_Timer Timer(bool loop, List<string> raised)
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_Timer));
            Tordelia_Timer timer = obj.GetComponent<Tordelia_Timer>();
            timer.properties.callback = Tordelia_ScriptCallbackType.Init;
            timer.properties.timerMax = 0.5f;
            timer.properties.bLoop = loop;
            timer.events.OnTimerStart.AddListener(() => raised.Add("start"));
            timer.events.OnTimerTick.AddListener(v => raised.Add("tick " + v));
            timer.events.OnTimerFinish.AddListener(v => raised.Add("finish " + v));
            timer.events.OnTimerStop.AddListener(() => raised.Add("stop"));
            timer.events.OnTimerReset.AddListener(() => raised.Add("reset"));
            obj.SetActive(true);
            return timer;
        }
    }
}
