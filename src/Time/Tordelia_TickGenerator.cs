using Tordelia.Engine;
using Tordelia.Framework.Types;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tordelia.Framework.Time
{
    /// <summary>
    /// 
    /// This is a basic tick generator.
    /// 
    /// It is essentially a micro-timer with two events: Ping & Pong.
    /// 
    /// We call these events as such to make clear the fact that they occur
    /// using slightly differing times.
    /// 
    /// To call a tick generator timed event, we explicitly tell the code what
    /// type it is by using the pingPong variable.
    /// 
    /// Following either of these two events is also a tick event which can be called if necessary.
    /// 
    /// We can use either Ping, Pong or Tick to call other events.
    /// 
    /// </summary>

    public class Tordelia_TickGenerator : Tordelia_MonoBehaviour
    {
        /// <summary>
        /// Timing setup. pingInterval and pongInterval are in seconds, and the two phases alternate
        /// Ping, Pong, Ping and so on.
        /// </summary>
        [System.Serializable]
        public class Properties
        {
            public Tordelia_ScriptCallbackType type;

            [Tooltip("The spacing between footsteps.")]
            public float pingInterval;

            [Tooltip("The spacing between footsteps.")]
            public float pongInterval;

            /// <summary>
            /// Seconds spent in the current phase. Reset sets it back to zero.
            /// </summary>
            [HideInInspector]
            public float currentTime;

            /// <summary>
            /// The phase now counting. Only that phase's interval is checked.
            /// </summary>
            public enum PingPong { Ping, Pong}

            [Tooltip("Ping Pong generated events.")]
            public PingPong pingPong;
        }

        [System.Serializable]
        public class Components
        {
            public Animator animator;
        }

        [System.Serializable]
        public class Events
        {
            /// <summary>
            /// Fires after both OnPing and OnPong, so a single listener hears every phase.
            /// </summary>
            public UnityEvent OnTick;
            public UnityEvent OnPing;
            public UnityEvent OnPong;
        }

        //  Inspector
        public Properties properties = new Properties();
        public Components component = new Components();
        public Events events = new Events();

        //  Unity Event Functions
        protected override void Update()
        {
            // Ticks only when type is Update. For other types GenerateTick has to be called from
            // outside.
            base.Update();

            //  Only updates the pinger if it is the correct type
            if (properties.type == Tordelia_ScriptCallbackType.Update) { GenerateTick(); }
        }
        /*
        Method
        */
        public void GenerateTick()
        {
            //  We have two tick generating events
            //  Ping and Pong. We can call different tasks from either event

            //  Tick generator check
            if (properties.pingPong == Properties.PingPong.Ping)
            {
                //  Start timer
                if (properties.currentTime < properties.pingInterval)
                {
                    // A phase fires on the first call after currentTime reaches its interval. With
                    // pingInterval 0.5, pongInterval 0.3 and 60 fps, OnPing fires about every 0.8
                    // s and OnPong about 0.3 s after each OnPing. Once Ping switches to Pong, the
                    // Pong check below runs in the same call and starts counting.
                    properties.currentTime += UnityEngine.Time.deltaTime;
                }
                //  End the timer
                else { events.OnPing.Invoke(); events.OnTick.Invoke(); Reset(1); }
            }

            //  Tick generator check
            if (properties.pingPong == Properties.PingPong.Pong)
            {
                //  Start timer
                if (properties.currentTime < properties.pongInterval)
                {
                    properties.currentTime += UnityEngine.Time.deltaTime;
                }
                //  End the timer
                else{ events.OnPong.Invoke(); events.OnTick.Invoke(); Reset(); }
            }
        }
        /// <summary>
        /// 0 selects Ping and 1 selects Pong. Any other value leaves the phase as it is and only
        /// zeroes the time.
        /// </summary>
        public void Reset(int Tick = 0)
        {
            Mathf.Clamp01(Tick);

            if (Tick == 0) { properties.pingPong = Properties.PingPong.Ping; }
            if (Tick == 1) { properties.pingPong = Properties.PingPong.Pong; }

            properties.currentTime = 0;
        }
    }
}
