/*
 * Deals fixed damage on physical contact: when a collision begins and the other object has a
 * health component, the configured damage is applied to it. Init fills the rigidbody and collider
 * references when they are not assigned.
 */
using UnityEngine;
using System;
using Tordelia.Engine;

namespace Tordelia.Framework.Generic
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(Collider))]
    public class Tordelia_ContactDamageComponent : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Properties
        {
            public LayerMask layer;
            /// <summary>
            /// The same instance is passed on every hit, so any change to it affects all later
            /// hits.
            /// </summary>
            public Tordelia_Damage damage = new Tordelia_Damage();
        }
        [Serializable]
        public class Components
        {
            public Rigidbody rigidbody;
            public Collider collider;
        }
        public Tordelia_ContactDamageComponent.Properties properties = new Tordelia_ContactDamageComponent.Properties();
        public Tordelia_ContactDamageComponent.Components component = new Tordelia_ContactDamageComponent.Components();
        /// <summary>
        /// This fires once per new contact, and staying in contact deals no further damage here.
        /// The health component must be on the collided object itself.
        /// </summary>
        void OnCollisionEnter(Collision other)
        {
            if(other.gameObject.GetComponent<Tordelia_HealthComponent>())
            {
                other.gameObject.GetComponent<Tordelia_HealthComponent>().InflictDamage(properties.damage);
            }
        }
        protected override void Init()
        {
            base.Init();
            if(!component.rigidbody && GetComponent<Rigidbody>())
            {
                component.rigidbody = GetComponent<Rigidbody>();
            }
            else if(!component.rigidbody && !GetComponent<Rigidbody>())
            {
                component.rigidbody = new Rigidbody();
            }
            if(!component.collider && GetComponent<Collider>())
            {
                component.collider = GetComponent<Collider>();
            }
            else if(!component.collider && !GetComponent<Collider>())
            {
                component.collider = new BoxCollider();
            }
        }
    }
}
