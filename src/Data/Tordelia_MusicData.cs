using System;
using UnityEngine;

namespace Tordelia.Framework.Data
{
    /// <summary>
    /// One playlist entry for Tordelia_ConductorComponent: the clip and the tempo and mix it plays
    /// with.
    /// </summary>
    [CreateAssetMenu(fileName = "MusicData", menuName = "Tordelia/Music Data")]
    public class Tordelia_MusicData : ScriptableObject
    {
        [Serializable]
        public class Properties
        {
            public AudioClip track;

            public int BPM = 120;
            public Vector2Int timeSignature = new Vector2Int(4, 4);

            public float volume = 1f;
            public float pitch = 1f;
            public float pan = 0f;
        }
        public Properties properties = new Properties();
    }
}
