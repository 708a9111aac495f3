/*
 * Shows or hides a MeshRenderer by toggling its enabled flag. Init fills the renderer slot from
 * this object only when none was assigned, so Set_Active relies on that slot being set by hand or
 * by Init.
 */
using Tordelia.Engine;
using UnityEngine;

namespace Tordelia.Framework.Rendering
{
    /// <summary>
    /// Wraps a MeshRenderer so UI or other events can show or hide the mesh.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class Tordelia_MeshRendererDriverComponent : Tordelia_MonoBehaviour
    {
        [System.Serializable]
        public class Components
        {
            public MeshRenderer meshRenderer;
        }

        public Components component = new Components();

        public void Set_Active(bool bActive = true)
        {
            component.meshRenderer.enabled = bActive;
        }

        protected override void Init()
        {
            base.Init();

            // A renderer set in the inspector is kept, even one on another object.
            if (!component.meshRenderer && GetComponent<MeshRenderer>())
            {
                component.meshRenderer = GetComponent<MeshRenderer>();
            }
        }
    }
}
