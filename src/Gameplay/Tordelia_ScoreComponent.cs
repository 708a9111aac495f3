/*
 * Keeps one integer score, starting at zero, that AddScore raises by a given amount; the host
 * reads it through properties.score.
 */
using System;
using Tordelia.Engine;

namespace Tordelia.Framework.Gameplay
{
    /// <summary>
    /// Holds the score that collectables add to.
    /// </summary>
    public class Tordelia_ScoreComponent : Tordelia_MonoBehaviour
    {
        [Serializable]
        public class Properties
        {
            public int score = 0;
        }
        public Tordelia_ScoreComponent.Properties properties = new Tordelia_ScoreComponent.Properties();

        public void AddScore(int amount)
        {
            // A negative amount lowers the score; nothing bounds it.
            properties.score += amount;
        }
    }
}
