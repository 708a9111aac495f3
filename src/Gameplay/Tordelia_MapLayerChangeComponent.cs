/*
 * Forwards ChangeLayer to CycleLayer on the map layer manager singleton, so an event can trigger
 * layer cycling.
 */
using UnityEngine;

namespace Tordelia.Framework.Gameplay
{
    public class Tordelia_MapLayerChangeComponent : MonoBehaviour
    {
        public void ChangeLayer()
        {
            Tordelia_MapLayerManager.instance.CycleLayer();
        }
    }
}
