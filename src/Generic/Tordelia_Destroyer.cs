/*
 * Removes its own game object, either right away or after a delay, for other components to call.
 */
using System;
using UnityEngine;
using Tordelia.Engine;

namespace Tordelia.Framework.Generic
{
    public class Tordelia_Destroyer : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Properties
        {

        }
        public Tordelia_Destroyer.Properties properties = new Tordelia_Destroyer.Properties();

        /// <summary>
        /// A call with no arguments binds to this overload rather than the one with a default
        /// delay; Unity destroys the object after the current Update loop.
        /// </summary>
        public void DestroyThis()
        {
            Destroy(this.gameObject);
        }
        /// <summary>
        /// The delay is given in seconds.
        /// </summary>
        public void DestroyThis(float delay = 1f)
        {
            Destroy(this.gameObject, delay);
        }
    }
}
