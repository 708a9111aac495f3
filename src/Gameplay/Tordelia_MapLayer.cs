/*
 * Fades and removes a map layer relative to the player: HideLayer starts a coroutine that compares
 * the player's height, read through the layer manager singleton, with this layer's height. When
 * the player is no more than bounds above the layer, it triggers FADE_OUT on each child animation
 * driver and schedules this object's destruction after 1.25 seconds.
 */
using UnityEngine;
using Tordelia.Framework.Generic;
using Tordelia.Framework.Animation;
using Tordelia.Engine;
using System.Collections;
using System;

namespace Tordelia.Framework.Gameplay
{
    [RequireComponent(typeof(Tordelia_Destroyer))]
    public class Tordelia_MapLayer : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Properties
        {
            /// <summary>
            /// Allowed height gap; for example, with bounds 1 and the player at y 10, a layer at y
            /// 9.5 hides (9 &lt;= 9.5), while one at y 8 stays.
            /// </summary>
            public float bounds = 1f;
        }
        [Serializable]
        public class Components
        {
            public Tordelia_Destroyer destroyer;
        }
        public Tordelia_MapLayer.Properties properties = new Tordelia_MapLayer.Properties();
        public Tordelia_MapLayer.Components component = new Tordelia_MapLayer.Components();
        public void HideLayer()
        {
            StartCoroutine(cHideLayer());
        }
        IEnumerator cHideLayer()
        {
            // The loop variable shadows the component field, hence this.component below. The test
            // does not use the loop variable, so it holds for every child or for none.
            foreach (Tordelia_AnimationDriverComponent component in GetComponentsInChildren<Tordelia_AnimationDriverComponent>())
            {
                if (Get_Height(Tordelia_MapLayerManager.instance.component.playerTransform) - properties.bounds <= Get_Height(this.gameObject.transform))
                {
                    component.ActivateAnimatorTrigger("FADE_OUT");
                    this.component.destroyer.DestroyThis(1.25f);
                }
            }
            // All of the work runs before this first yield, so it completes within the HideLayer
            // call itself.
            yield return new WaitForEndOfFrame();
        }
        public float Get_Height(Transform transform)
        {
            return transform.position.y;
        }
        protected override void Init()
        {
            base.Init();
            if (!component.destroyer && GetComponent<Tordelia_Destroyer>())
            {
                component.destroyer = GetComponent<Tordelia_Destroyer>();
            }
            if (!component.destroyer && !GetComponent<Tordelia_Destroyer>())
            {
                component.destroyer = new Tordelia_Destroyer();
            }
        }
    }
}
