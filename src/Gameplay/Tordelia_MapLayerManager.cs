using UnityEngine;
using System;
using Tordelia.Engine;

namespace Tordelia.Framework.Gameplay
{
    /// <summary>
    /// Holds the map layers as children; each layer decides by the player's height whether it
    /// fades when the layers cycle.
    /// </summary>
    public class Tordelia_MapLayerManager : Tordelia_MonoBehaviour
    {
        public static Tordelia_MapLayerManager instance { get; private set; }

        [Serializable]
        public class Components
        {
            public Transform playerTransform;
        }
        public Tordelia_MapLayerManager.Components component = new Tordelia_MapLayerManager.Components();

        public void CycleLayer()
        {
            foreach (Tordelia_MapLayer layer in GetComponentsInChildren<Tordelia_MapLayer>())
            {
                layer.HideLayer();
            }
        }
        protected override void Init()
        {
            base.Init();
            // Singleton
            if (instance != null && instance != this)
            {
                Destroy(this);
            }
            else
            {
                instance = this;
            }
        }
    }
}
