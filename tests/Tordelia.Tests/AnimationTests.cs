/*
 * Checks Tordelia_AnimationDriverComponent against the Animator on the same object. Activation
 * alone runs the base init and no update. Each driver call sets the Animator, and the call's
 * events carry the values. Set_AnimatorLayer and Set_AnimatorParameterName give a remembered layer
 * and parameter name, which later calls use when they are given none.
 */
using System.Collections.Generic;
using Tordelia.Framework.Animation;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class AnimationTests : SceneTest
    {
        [Fact]
        public void InitRunsTheBaseInitAndNoUpdate()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_AnimationDriverComponent));
            Tordelia_AnimationDriverComponent driver = obj.GetComponent<Tordelia_AnimationDriverComponent>();
            // Activation is expected to raise OnInit once and leave OnUpdate at zero, since no
            // frame is run.
            int inits = 0, updates = 0;
            driver.monoEvents.OnInit.AddListener(() => inits++);
            driver.monoEvents.OnUpdate.AddListener(() => updates++);

            obj.SetActive(true);

            Assert.Equal((1, 0), (inits, updates));
        }

        [Fact]
        public void DriverCallsReachTheAnimatorAndTheirEventsCarryTheValues()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_AnimationDriverComponent));
            // applyRootMotion is set before activation, and properties.useRootMotion is expected
            // to match it afterwards.
            obj.GetComponent<Animator>().applyRootMotion = true;
            obj.SetActive(true);
            Tordelia_AnimationDriverComponent driver = obj.GetComponent<Tordelia_AnimationDriverComponent>();
            Animator animator = obj.GetComponent<Animator>();
            List<object> values = new List<object>();
            int callbacks = 0;
            driver.events.OnAnimatorCallback.AddListener(() => callbacks++);
            driver.events.OnAnimationLayerChanged.AddListener(v => values.Add(v));
            driver.events.OnAnimationParamChanged.AddListener(v => values.Add(v));
            driver.events.OnAnimatorBoolChanged.AddListener(v => values.Add(v));
            driver.events.OnAnimatorIntChanged.AddListener(v => values.Add(v));

            Assert.True(driver.properties.useRootMotion);
            // The clip form of ForcePlayAnimation plays on the remembered layer 2. The string form
            // names layer 1 itself.
            driver.Set_AnimatorLayer(2);
            driver.ForcePlayAnimation(new AnimationClip { name = "Attack" });
            driver.ForcePlayAnimation("Idle", 1);
            Assert.True(animator.GetCurrentAnimatorStateInfo(2).IsName("Attack"));
            Assert.True(animator.GetCurrentAnimatorStateInfo(1).IsName("Idle"));

            driver.ForceAnimatorTrigger("Hit");
            // Combo becomes the remembered parameter. The later calls that pass no name
            // (ActivateAnimatorTrigger, Set_AnimatorBool(false), Set_AnimatorInt(4),
            // Increment_AnimatorInt(), Set_AnimatorFloat(0.5f)) all act on it.
            driver.Set_AnimatorParameterName("Combo");
            driver.ActivateAnimatorTrigger();
            Assert.True(animator.GetBool("Hit") && animator.GetBool("Combo"));

            driver.Set_AnimatorBool(false);
            driver.Set_AnimatorBool(true, "Grounded");
            Assert.False(animator.GetBool("Combo"));
            Assert.True(animator.GetBool("Grounded"));

            driver.Set_AnimatorInt(4);
            driver.Increment_AnimatorInt();
            driver.Set_AnimatorInt(7, "Lives");
            driver.Increment_AnimatorInt("Lives");
            driver.Set_AnimatorFloat(0.5f);
            driver.Set_AnimatorFloat(2f, "Speed");
            // Each increment adds one to the value set before it: Combo goes from 4 to 5 and Lives
            // goes from 7 to 8.
            Assert.Equal((5, 8), (animator.GetInteger("Combo"), animator.GetInteger("Lives")));
            Assert.Equal((0.5f, 2f), (animator.GetFloat("Combo"), animator.GetFloat("Speed")));

            driver.ChangeLayerWeight(0.25f, 3);
            Assert.Equal(0.25f, animator.GetLayerWeight(3));
            // The value events arrive in call order: layer 2, the name Combo, the bools false and
            // true, then the ints 4, 5, 7 and 8. The float calls have no listener here.
            Assert.Equal(new object[] { 2, "Combo", false, true, 4, 5, 7, 8 }, values);
            // There are fifteen driver calls above, but OnAnimatorCallback is expected only twelve
            // times, so not every call raises it.
            Assert.Equal(12, callbacks);
        }
    }
}
