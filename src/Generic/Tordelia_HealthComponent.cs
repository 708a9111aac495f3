/*
 * Tracks a health value between zero and a maximum. Damage and heal amounts are clamped, so
 * currentHealth stays inside that range. Each call reports the applied amount through its event
 * before checking for death.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Tordelia.Engine;

namespace Tordelia.Framework.Generic
{
    public class Tordelia_HealthComponent : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Properties
        {
            public float maxHealth = 100f;
            public float currentHealth = 100f;
        }
        [Serializable]
        public class Events
        {
            public UnityEvent<float> OnDamage;
            public UnityEvent<float> OnHeal;
            public UnityEvent OnDead;
        }
        public Properties properties = new Properties();
        public Events events = new Events();

        public void InflictDamage(Tordelia_Damage damage)
        {
            // Example: at 30 health, 50 damage clamps to 30, leaving 0 and raising OnDead;
            // negative damage clamps to 0.
            float amount = Mathf.Clamp(damage.amount, 0f, properties.currentHealth);
            properties.currentHealth -= amount;
            events.OnDamage.Invoke(amount);
            // At zero health, any further damage applies 0 but still raises OnDead again.
            if(DeathCheck())
            {
                events.OnDead.Invoke();
            }
        }
        public void InflictHeal(Tordelia_Damage damage)
        {
            // Example: with max 100 and current 80, a heal of 50 applies 20.
            float amount = Mathf.Clamp(damage.amount, 0f, properties.maxHealth - properties.currentHealth);
            properties.currentHealth += amount;
            events.OnHeal.Invoke(amount);
            if (DeathCheck())
            {
                events.OnDead.Invoke();
            }
        }
        bool DeathCheck() // Checks if the health is at or below 0.
        {
            return properties.currentHealth <= 0f;
        }
        /// <summary>
        /// Unity also calls a method named Reset in the editor when the component is added or
        /// reset.
        /// </summary>
        public void Reset()
        {
            properties.currentHealth = properties.maxHealth;
        }
    }
}
