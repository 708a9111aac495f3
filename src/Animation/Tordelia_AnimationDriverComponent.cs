using System;
using UnityEngine;
using UnityEngine.Events;
using Tordelia.Engine;
using Tordelia.Framework.Data;
using Tordelia.Framework.Types;

namespace Tordelia.Framework.Animation
{
#pragma warning disable 0219, 0414, 0162
    // These classes can be used to manage common animation tasks on a pawn entity.
    // This class automatically grabs an Animator component (if present) and plays
    // an animation on a given layer, or sets animator parameters, depending on
    // the input.
    //
    // For things such as combos or animations that must start later on, this script
    //  was designed to be used as a single method call. Simply pass in the move name,
    // and the animation layer it will reside on. 
    //
    // This script can be used on the player, the enemy, NPC's, or even as a custom
    // gimmick separate from the game itself.
    [RequireComponent(typeof(Animator))]
    public class Tordelia_AnimationDriverComponent : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Properties
        {
            public Tordelia_ScriptCallbackType type;
            
            public int currentLayer;
            public string currentParameterName = "ParameterName";

            public bool useRootMotion;
        }
        public Properties properties = new Properties();

        [Serializable]
        public class Components
        {
            public Animator animator;
        }
        public Components component = new Components();

        [Serializable]
        public class Events
        {
            public UnityEvent OnAnimatorCallback;

            public UnityEvent<int> OnAnimationLayerChanged;
            public UnityEvent<string> OnAnimationParamChanged;

            public UnityEvent<bool> OnAnimatorBoolChanged;
            public UnityEvent<int> OnAnimatorIntChanged;
        }
        public Events events = new Events();

        protected override void Update()
        {
            base.Update();

            // AnimationUpdate runs only when type is Update, so subclasses must set it.
            if (properties.type == Tordelia_ScriptCallbackType.Update)
                AnimationUpdate();
        }

        // Can be ignored if unused.
        // Inheriting classes must set 'properties.type' to 'Tordelia_ScriptCallbackType.Update'
        public virtual void AnimationUpdate() { }

        /// <summary>
        /// Plays the state whose name matches the clip's name, on the current layer.
        /// </summary>
        public void ForcePlayAnimation(AnimationClip anim)
        {
            ForcePlayAnimation(anim.name);
        }

        /// <summary>
        /// Forcibly plays an animation 
        /// </summary>
        /// <param name="stateName">Used to play the corrosponding animation state: Attacks, Combat Moves, Idles.</param>
        public void ForcePlayAnimation(string stateName)
        {
            // Playback is stopped before Play, so the animator runs the new state rather than
            // replaying a recording.
            component.animator.StopPlayback();
            component.animator.Play(stateName, properties.currentLayer);

            events.OnAnimatorCallback.Invoke();
        }

        /// <summary>
        /// Forcibly plays an animation 
        /// </summary>
        /// <param name="stateName">Used to play the corrosponding animation state: Attacks, Combat Moves, Idles.</param>
        /// <param name="animationLayer">Used to determmine which layer the animation will play on. NOTE: An animation can only play on one layer at a time.</param>
        public void ForcePlayAnimation(string stateName, int animationLayer = 0)
        {
            component.animator.StopPlayback();
            component.animator.Play(stateName, animationLayer);

            events.OnAnimatorCallback.Invoke();
        }

        /// <summary>
        /// Used to locally play an animation from within this script.
        /// </summary>
        /// <param name="triggerName">Used to activate the corrosponding animation from within the state machine.</param>
        public void ForceAnimatorTrigger(string triggerName)
        {
            // Clears any pending trigger first so a trigger already set but not yet consumed does
            // not fire twice; any exception from the reset is ignored and SetTrigger still runs.
            try
            {
                component.animator.ResetTrigger(triggerName);
            }
            catch { }
            component.animator.SetTrigger(triggerName);

            events.OnAnimatorCallback.Invoke();
        }

        /// <summary>
        /// Only stores the layer used by later ForcePlayAnimation(string) calls; the Animator
        /// itself is unchanged.
        /// </summary>
        public void Set_AnimatorLayer(int newLayer = 0)
        {
            properties.currentLayer = newLayer;
            events.OnAnimationLayerChanged.Invoke(newLayer);
        }

        /// <summary>
        /// Names the parameter used by the parameterless trigger, bool, int, float and increment
        /// calls.
        /// </summary>
        public void Set_AnimatorParameterName(string newParameterName = "ParamName")
        {
            properties.currentParameterName = newParameterName;
            events.OnAnimationParamChanged.Invoke(newParameterName);
        }

        /// <summary>
        /// Used to remotely play an animation from outside this script.
        /// </summary>
        public void ActivateAnimatorTrigger()
        {
            ActivateAnimatorTrigger(properties.currentParameterName);
        }

        /// <summary>
        /// Used to remotely play an animation from outside this script.
        /// </summary>
        /// <param name="triggerName">Used to activate the corrosponding animation from within the state machine.</param>
        public void ActivateAnimatorTrigger(string triggerName = "Trigger Name")
        {
            // Same reset-then-set order as ForceAnimatorTrigger, so repeated calls fire one
            // transition each.
            try
            {
                component.animator.ResetTrigger(triggerName);
            }
            catch { }
            component.animator.SetTrigger(triggerName);

            events.OnAnimatorCallback.Invoke();
        }

        /// <summary>
        /// Used to remotely invoke a bool on this animator from an outside script.
        /// </summary>
        /// <param name="bBool">Used to activate or deactivate the bool parameter within the animator</param>
        public void Set_AnimatorBool(bool bBool = true)
        {
            Set_AnimatorBool(bBool, properties.currentParameterName);
        }

        /// <summary>
        /// Used to remotely invoke a bool on this animator from an outside script.
        /// </summary>
        /// <param name="bBool">Used to activate or deactivate the bool parameter within the animator</param>
        /// <param name="paramName">The specific parameter to edit on the animator.</param>
        public void Set_AnimatorBool(bool bBool = true, string paramName = "ParamName")
        {
            // The bool event reports the value only, not which parameter was set.
            component.animator.SetBool(paramName, bBool);

            events.OnAnimatorCallback.Invoke();
            events.OnAnimatorBoolChanged.Invoke(bBool);
        }

        /// <summary>
        /// Used to remotely set the value of an integer within the animator.
        /// </summary>
        /// <param name="newInt">The new value to be set to.</param>
        public void Set_AnimatorInt(int newInt = 0)
        {
            Set_AnimatorInt(newInt, properties.currentParameterName);
        }

        /// <summary>
        /// Used to remotely set the value of an integer within the animator.
        /// </summary>
        /// <param name="newInt">The new value to be set to.</param>
        /// <param name="paramName">The specific parameter to edit on the animator.</param>
        public void Set_AnimatorInt(int newInt = 0, string paramName = "ParamName")
        {
            component.animator.SetInteger(paramName, newInt);

            events.OnAnimatorCallback.Invoke();
            events.OnAnimatorIntChanged.Invoke(newInt);
        }

        /// <summary>
        /// Used to remotely set the value of an float parameter within the animator.
        /// </summary>
        /// <param name="newFloat">The new value to be set to..</param>
        public void Set_AnimatorFloat(float newFloat = 0)
        {
            Set_AnimatorFloat(newFloat, properties.currentParameterName);
        }

        /// <summary>
        /// Used to remotely set the value of an float parameter within the animator.
        /// </summary>
        /// <param name="newFloat">The new value to be set to..</param>
        /// <param name="paramName">The specific parameter to edit on the animator.</param>
        public void Set_AnimatorFloat(float newFloat = 0, string paramName = "ParamName")
        {
            // Unlike the bool and int setters, no value-changed event is raised for floats.
            component.animator.SetFloat(paramName, newFloat);

            
            events.OnAnimatorCallback.Invoke();
        }

        /// <summary>
        /// Used to remotely increment a parameter within the animator.
        /// </summary>
        public void Increment_AnimatorInt()
        {
            Increment_AnimatorInt(properties.currentParameterName);
        }

        /// <summary>
        /// Used to remotely increment a parameter within the animator.
        /// </summary>
        /// <param name="paramName">The specific parameter to edit on the animator.</param>
        public void Increment_AnimatorInt(string paramName = "ParamName")
        {
            // Reads the current value and writes it back plus one; the int event receives the new
            // value.
            int final = component.animator.GetInteger(paramName);
            ++final;
            
            component.animator.SetInteger(paramName, final);

            events.OnAnimatorCallback.Invoke();
            events.OnAnimatorIntChanged.Invoke(final);
        }

        /// <summary>
        /// Weight comes first here, while SetLayerWeight takes the layer first.
        /// </summary>
        public void ChangeLayerWeight(float Weight = 0, int Layer = 0)
        {
            component.animator.SetLayerWeight(Layer, Weight);
        }

        protected override void Init()
        {
            base.Init();

            // FIELD INITIALIZATION
            {
                //Insures that we can work with the Animator component on this pawn
                if (GetComponent<Animator>())
                {
                    component.animator = GetComponent<Animator>();
                }

                // Root motion is only copied when an Animator was found; otherwise useRootMotion
                // keeps its serialized value.
                if (component.animator)
                    properties.useRootMotion = component.animator.applyRootMotion;
            }
        }
    }
}
