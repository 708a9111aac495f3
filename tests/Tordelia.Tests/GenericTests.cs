/*
 * Scene tests for the health, contact damage, destroyer and detacher components. They check values
 * and event sequences after Frames advances the scene, with listeners collecting what each event
 * reports so the whole sequence can be compared at the end.
 */
using System.Collections.Generic;
using Tordelia.Framework.Generic;
using Tordelia.Framework.Types;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class GenericTests : SceneTest
    {
        [Fact]
        public void ContactDamageHurtsTheHealthItMovesIntoWithinItsBounds()
        {
            // The target starts with 100 health, as the 70 left after one 30-point hit shows.
            GameObject target = Make(2, 0, 0, typeof(BoxCollider), typeof(Tordelia_HealthComponent));
            Tordelia_HealthComponent health = target.GetComponent<Tordelia_HealthComponent>();
            List<float> changes = new List<float>();
            int deaths = 0;
            // Damage is stored negated, so damage and heal share one signed list in the order they
            // happened.
            health.events.OnDamage.AddListener(v => changes.Add(-v));
            health.events.OnHeal.AddListener(v => changes.Add(v));
            health.events.OnDead.AddListener(() => deaths++);
            target.SetActive(true);
            GameObject body = Make(0, 0, 0, typeof(BoxCollider), typeof(Tordelia_ContactDamageComponent));
            body.GetComponent<Tordelia_ContactDamageComponent>().properties.damage.amount = 30f;
            body.GetComponent<Rigidbody>().velocity = new Vector3(2, 0, 0);
            body.SetActive(true);

            // Ten frames of contact hurt only once: exactly 30 is taken, not a multiple of it.
            Frames(10);
            Assert.Equal(70f, health.properties.currentHealth);
            Assert.Equal(0, deaths);

            // 100 damage on 70 health stops at 0, reports 70 to OnDamage and raises OnDead once.
            // 500 healing stops at the maximum of 100 and reports 100. Reset then restores 100
            // without raising an event, which is why the list ends at -40.
            health.InflictDamage(new Tordelia_Damage(100f));
            Assert.Equal((0f, 1), (health.properties.currentHealth, deaths));
            health.InflictHeal(new Tordelia_Damage(500f));
            Assert.Equal(100f, health.properties.currentHealth);
            health.InflictDamage(new Tordelia_Damage(40f));
            health.Reset();
            Assert.Equal(100f, health.properties.currentHealth);
            Assert.Equal(new[] { -30f, -70f, 100f, -40f }, changes);
        }

        [Fact]
        public void DestroyerRemovesAfterTheDelayAndDetacherFreesItsObjectOnce()
        {
            GameObject doomed = Make(0, 0, 0, typeof(Tordelia_Destroyer));
            doomed.SetActive(true);
            doomed.GetComponent<Tordelia_Destroyer>().DestroyThis(2f);
            // Three half-second frames make 1.5 seconds, short of the 2-second delay; the fourth
            // frame reaches 2 seconds and the object is gone.
            Frames(3, 0.5f);
            Assert.True(doomed);
            Frames(1, 0.5f);
            Assert.False(doomed);

            GameObject parent = Make(0, 0, 0), child = Make(0, 1, 0, typeof(Tordelia_Detacher));
            child.transform.parent = parent.transform;
            Tordelia_Detacher detacher = child.GetComponent<Tordelia_Detacher>();
            // With the Init callback type, the child is detached as soon as it is activated,
            // before any frame runs.
            detacher.type = Tordelia_ScriptCallbackType.Init;
            List<Transform> detached = new List<Transform>();
            detacher.events.OnDetach.AddListener(t => detached.Add(t));
            child.SetActive(true);
            Assert.Null(child.transform.parent);

            // Across the detach at activation and this explicit call, OnDetach is raised exactly
            // once, and it carries the child's own transform.
            detacher.DetachParent();
            Assert.Equal(new[] { child.transform }, detached);
        }
    }
}
