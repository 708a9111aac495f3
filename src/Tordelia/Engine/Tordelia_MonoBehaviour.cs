/*
 * Mirrors each Unity lifecycle callback as a UnityEvent that can be assigned in the inspector, so
 * listeners can hook Awake, Start, the update loops, destruction and initialisation without
 * subclassing. Subclasses override the virtual callbacks and must call the base version to keep
 * the matching event firing.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

namespace Tordelia.Engine
{
    public class Tordelia_MonoBehaviour : MonoBehaviour
    {
        public MonoEvents monoEvents = new MonoEvents();

        protected virtual void Awake()
        {
            monoEvents.OnAwake.Invoke();
            // Init runs from Awake after OnAwake. OnAwake listeners therefore fire before any
            // subclass setup, and OnInit fires wherever the override calls base.Init.
            Init();
        }

        protected virtual void Start()
        {
            monoEvents.OnStart.Invoke();
        }

        protected virtual void FixedUpdate()
        {
            monoEvents.OnFixedUpdate.Invoke();
        }

        protected virtual void Update()
        {
            monoEvents.OnUpdate.Invoke();
        }

        protected virtual void LateUpdate()
        {
            monoEvents.OnLateUpdate.Invoke();
        }

        protected virtual void OnDestroy()
        {
            monoEvents.OnDestroy.Invoke();
        }

        protected virtual void Init()
        {
            monoEvents.OnInit.Invoke();
        }

        [Serializable]
        public class MonoEvents
        {
            public UnityEvent OnAwake;
            public UnityEvent OnStart;
            public UnityEvent OnDestroy;
            public UnityEvent OnUpdate;
            public UnityEvent OnFixedUpdate;
            public UnityEvent OnLateUpdate;
            public UnityEvent OnInit;
        }
    }
}
