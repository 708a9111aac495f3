using Tordelia.Engine;
using UnityEngine;

namespace Tordelia.Framework.Locomotion
{
    [RequireComponent(typeof(Collider))]
    public class Tordelia_Teleporter : Tordelia_MonoBehaviour
    {
        [System.Serializable]
        public class Components
        {
            public Collider collider;
            public Tordelia_Teleporter otherTeleport;
        }
        public Components component = new Components();


        // - Disables the linked teleporter and teleports on collision - 
        void OnCollisionEnter(Collision other)
        {
            // Only objects carrying the top-down movement component are teleported, and only by
            // an enabled teleporter.
            if (enabled && other.gameObject.GetComponent<Tordelia_MovementComponent_TopDown>() && HasLink())
            {
                // The destination is switched off first so arriving there does not send the object
                // straight back.
                component.otherTeleport.Set_TeleporterActive(false);
                // Teleport player
                Teleport(other.gameObject);
                // Teleport player movepoint indicator
                Teleport(other.gameObject.GetComponent<Tordelia_MovementComponent_TopDown>().controller.locomotion.movePoint.gameObject);
            }
        }
        // - Enables the teleporter when the player leaves; a disabled one still gets the message - 
        void OnCollisionExit(Collision other)
        {
            // Re-enabling keys on the "Player" tag, while teleporting keys on the movement
            // component, so the two rules must match on the same object.
            if (other.gameObject.tag == "Player")
            {
                Set_TeleporterActive(true);
            }
        }
        // - Teleports from one portal to the other - two way traversal.
        public void Teleport(GameObject @object)
        {
            if (HasLink())
            {
                // Lands exactly on the other pad's position, so the exit pad must stay disabled
                // until the object leaves it.
                @object.transform.position = component.otherTeleport.gameObject.transform.position ;
            }
        }
        // - Toggle Teleporter; its collider stays on, so it still sees the player leave.
        public void Set_TeleporterActive(bool bActive = false)
        {
            enabled = bActive;
        }
        // - Is this teleporter linked to another gameobject?
        private bool HasLink()
        {
            return component.otherTeleport != null;
        }

        protected override void Init()
        {
            base.Init();
            if (!component.otherTeleport)
            {
                Debug.LogWarning("Make sure to assign another teleporter!");
            }
            if (!component.collider && GetComponent<Collider>())
            {
                component.collider = GetComponent<Collider>();
            }
            else if (!component.collider && !GetComponent<Collider>())
            {
                component.collider = new BoxCollider();
            }
        }
    }
}
