/*
 * Drives a ParticleSystem from UnityEvents or code: Emit plays the whole system once with looping
 * switched off, and Emit_Single pushes a given number of particles out at once; both then fire
 * OnEmit. Set_Looping writes the loop flag through the main module.
 */
using Tordelia.Engine;
using UnityEngine;
using UnityEngine.Events;

namespace Tordelia.Framework.Rendering
{
    [RequireComponent(typeof(ParticleSystem))]
    public class Tordelia_ParticleSystemDriverComponent : Tordelia_MonoBehaviour 
    {
        [System.Serializable]
        public class Components
        {
            public ParticleSystem particleSystem = new ParticleSystem();
        }

        [System.Serializable]
        public class Events
        {
            public UnityEvent OnEmit;
        }

        public Components component = new Components();
        public Events events = new Events();

        public void Emit()
        {
            Set_Looping(false);
            component.particleSystem.Play();
            events.OnEmit.Invoke();
        }
        /// <summary>
        /// Set_Looping() with its default also turns looping off here; amount 3 emits three
        /// particles immediately, independent of the emission rate.
        /// </summary>
        public void Emit_Single(int amount = 1)
        {
            Set_Looping();
            component.particleSystem.Emit(amount);
            events.OnEmit.Invoke();
        }
        public void Set_Looping(bool bLoop = false)
        {
            // main is a struct view of the system's module, so assigning through this local copy
            // still changes the live system.
            var main = component.particleSystem.main;
            main.loop = bLoop;
        }

        protected override void Init()
        {
            base.Init();

            if(component.particleSystem == null && GetComponent<ParticleSystem>()) 
            { 
                component.particleSystem = GetComponent<ParticleSystem>(); 
            }
            
            else if (component.particleSystem == null && GetComponent<ParticleSystem>() == null) 
            { 
                component.particleSystem = new ParticleSystem(); 
            }
        }
    }

}
