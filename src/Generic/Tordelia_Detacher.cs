/*
 * Moves a transform to the top of the scene hierarchy and reports it through OnDetach. When type
 * is set to Init, the object detaches itself during Init.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Tordelia.Framework.Types;
using Tordelia.Engine;

namespace Tordelia.Framework.Generic
{
    public class Tordelia_Detacher : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Events
        {
            public UnityEvent<Transform> OnDetach;
        }
        public Tordelia_Detacher.Events events = new Tordelia_Detacher.Events();
        public Tordelia_ScriptCallbackType type;
        /// <summary>
        /// Detaches this gameobject from the hierarchy.
        /// </summary>
        public void DetachParent()
        {
            DetachParent(this.transform);
        }
        /// <summary>
        /// Detaches the other gameobject from the hierarchy.
        /// </summary>
        public void DetachParent(Transform Other)
        {
            // Objects that already have no parent are left alone and raise no event.
            if(Other.transform.parent)
            {
                // Setting parent to null keeps the world position and moves the object to the
                // scene root.
                Other.transform.parent = null;
                events.OnDetach.Invoke(Other);
            }
        }
        protected override void Init()
        {
            base.Init();
            if (type == Tordelia_ScriptCallbackType.Init)
            {
                DetachParent();
            }
        }
    }
}
