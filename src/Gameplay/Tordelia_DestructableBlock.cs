/*
 * Lets a block be broken: DestroyBlock hides its mesh, emits particles, schedules the object's
 * removal after five seconds and turns off its collider at once. Each step checks its reference
 * first, so a missing driver skips only that step and the rest still run. Init looks up the
 * animation driver in children and the other references on this object. The mesh driver is never
 * looked up, so it must be assigned in the inspector for the block to hide.
 */
using UnityEngine;
using System;
using Tordelia.Framework.Generic;
using Tordelia.Engine;
using Tordelia.Framework.Animation;
using Tordelia.Framework.Rendering;

namespace Tordelia.Framework.Gameplay
{
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(Tordelia_Destroyer))]
    public class Tordelia_DestructableBlock : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Components
        {
            public Collider collider;
            public Tordelia_AnimationDriverComponent animator;
            public Tordelia_MeshRendererDriverComponent mesh;
            public Tordelia_ParticleSystemDriverComponent particleSystem;
            public Tordelia_Destroyer destroyer;
        }
        public Tordelia_DestructableBlock.Components component = new Tordelia_DestructableBlock.Components();
        public void DestroyBlock()
        {
            if(component.mesh)
            {
                component.mesh.Set_Active(false);
            }
            if(component.particleSystem)
            {
                component.particleSystem.Emit();
            }
            if(component.destroyer)
            {
                // The five-second delay keeps the object, and so its particle emission, alive
                // after the mesh is hidden.
                component.destroyer.DestroyThis(5f);
            }
            if(component.collider)
            {
                // Disabling the collider right away means later raycasts and collisions pass
                // through the block during the removal delay.
                component.collider.enabled = false;
            }
        }
        protected override void Init()
        {
            base.Init();
            // GetComponentInChildren includes this object itself; finding nothing only logs a
            // warning.
            if(!component.animator && GetComponentInChildren<Tordelia_AnimationDriverComponent>())
            {
                component.animator = GetComponentInChildren<Tordelia_AnimationDriverComponent>();
            }
            else if(!component.animator && !GetComponentInChildren<Tordelia_AnimationDriverComponent>())
            {
                Debug.LogWarning("No animator found as a child of this gameobject.");
            }
            if(!component.particleSystem && GetComponent<Tordelia_ParticleSystemDriverComponent>())
            {
                component.particleSystem = GetComponent<Tordelia_ParticleSystemDriverComponent>();
            }
            else if(!component.particleSystem && !GetComponent<Tordelia_ParticleSystemDriverComponent>())
            {
                component.particleSystem = new Tordelia_ParticleSystemDriverComponent();
            }
            if (!component.collider && GetComponent<Collider>())
            {
                component.collider = GetComponent<Collider>();
            }
            else if (!component.collider && !GetComponent<Collider>())
            {
                component.collider = new BoxCollider();
            }
            if (!component.destroyer && GetComponent<Tordelia_Destroyer>())
            {
                component.destroyer = GetComponent<Tordelia_Destroyer>();
            }
            else if(!component.destroyer && !GetComponent<Tordelia_Destroyer>())
            {
                component.destroyer = new Tordelia_Destroyer();
            }
        }
    }
}
