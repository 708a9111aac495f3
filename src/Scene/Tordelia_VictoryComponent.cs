/*
 * Raises OnWin whenever an object tagged Player starts colliding with this object.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Tordelia.Engine;

namespace Tordelia.Framework.Scene
{
    public class Tordelia_VictoryComponent : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Events
        {
            public UnityEvent OnWin;
        }
        public Tordelia_VictoryComponent.Events events = new Tordelia_VictoryComponent.Events();
        void OnCollisionEnter(Collision other)
        {
            // The tag comparison is exact and case-sensitive, and each new collision raises OnWin
            // again, with no guard against repeats.
            if(other.gameObject.tag == "Player")
            {
                events.OnWin.Invoke();
            }
        }
    }
}
