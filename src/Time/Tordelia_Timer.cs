using Tordelia.Engine;
using Tordelia.Framework.Types;
using UnityEngine;
using UnityEngine.Events;

namespace Tordelia.Framework.Time
{
    /// <summary>
    /// Counts up by frame time while started, and reports each step and the finish through
    /// UnityEvents.
    /// </summary>
    public class Tordelia_Timer : Tordelia_MonoBehaviour
    {
        [System.Serializable]
        public class Properties
        {
            /*
            Variables
            */

            #region


            public Tordelia_ScriptCallbackType callback;

            // Number from 0 to timerMax
            public float timerCurrent;

            // true if timer is started
            public bool bTimerStarted;

            // false will idle the timer after the count has reached max.
            public bool bLoop;

            // Upper bound to count to on each loop.
            public float timerMax = 1.0f;

            #endregion
        }

        [System.Serializable]
        public class Events
        {
            //  Instantiate the delegate dispatchers so we can call the invocations from an event.

            #region
            public UnityEvent OnTimerStart;
            public UnityEvent OnTimerStop;
            public UnityEvent OnTimerReset;
            public UnityEvent<float> OnTimerTick;
            /// <summary>
            /// Gets timerMax, not the count itself. The last OnTimerTick value can pass timerMax by
            /// up to one frame's delta, so 0.98 plus 0.033 reports 1.013.
            /// </summary>
            public UnityEvent<float> OnTimerFinish;
            #endregion
        }
        //  Inspector
        public Properties properties = new Properties();
        public Events events = new Events();

        /*
        Unity Functions
        */
        #region

        protected override void Update()
        {
            base.Update();
            Tick();
        }

        #endregion

        #region
        /// <summary>
        /// Finish is handled on the frame after the count reaches timerMax. Order on finish:
        /// OnTimerFinish, OnTimerStop, OnTimerReset, then OnTimerStart again if bLoop is set.
        /// </summary>
        private void Tick()
        {
            //  If the timer has started...
            if (properties.bTimerStarted)
            {
                //  ... and has not reached max...
                if (properties.timerCurrent < properties.timerMax)
                {
                    // .. increment the current count on each render frame.
                    properties.timerCurrent += UnityEngine.Time.deltaTime;

                    // Fire the OnTick delegate. (Counter update)
                    events.OnTimerTick.Invoke(properties.timerCurrent);
                }
                else
                {
                    // Fire the OnTimerFinish delegate.
                    events.OnTimerFinish.Invoke(properties.timerMax);

                    // Stop the timer.
                    StopTimer(true);

                    // Then reset.
                    ResetTimer();
                }
            }
        }

        public void StartTimer(bool startTimer = true)
        {
            // The flag takes the argument as given. OnTimerStart fires whether it is true or
            // false.
            properties.bTimerStarted = startTimer;
            events.OnTimerStart.Invoke();
        }
        public void StopTimer(bool stopTimer = true)
        {
            // StopTimer(false) leaves the timer running. OnTimerStop fires either way.
            properties.bTimerStarted = !(stopTimer);
            events.OnTimerStop.Invoke();
        }
        /// <summary>
        /// Zeroes the count whether or not the timer is running. With bLoop it also restarts the
        /// timer.
        /// </summary>
        public void ResetTimer()
        {
            // Reset the current timer count.
            properties.timerCurrent = 0.0f;

            events.OnTimerReset.Invoke();

            if (properties.bLoop)
                StartTimer(true);
        }

        #endregion

        protected override void Init()
        {
            base.Init();

            // Starts on its own only for the Init callback type. Any other type waits for
            // StartTimer.
            if (properties.callback == Tordelia_ScriptCallbackType.Init) { StartTimer(true); }
        }
    }
}
