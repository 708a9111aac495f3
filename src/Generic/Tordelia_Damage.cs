/*
 * Carries one damage or heal request: an amount, an instigator name and a faction.
 */
using System;
using Tordelia.Framework.Types;

namespace Tordelia.Framework.Generic
{
    [Serializable]
    public class Tordelia_Damage
    {
        public float amount;
        public string instigator;
        public Tordelia_FactionType faction;
        /// <summary>
        /// All parameters are optional, so new Tordelia_Damage() yields an amount of 0, the
        /// instigator name "Instigator" and faction None.
        /// </summary>
        public Tordelia_Damage(float newAmount = 0f, string newInstigator = "Instigator", Tordelia_FactionType newFaction = Tordelia_FactionType.None)
        {
            amount = newAmount;
            instigator = newInstigator;
            faction = newFaction;
        }
    }
}
