// Stand-in for the Unity engine's input: axes, keys and the mouse as the host feeds them through
// StandIn. Not the engine; only the members that the framework calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysLastFrame = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static HashSet<string> buttonsLastFrame = new HashSet<string>(), buttonsDown = new HashSet<string>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool anyKey => keys.Count > 0;
        public static bool anyKeyDown => keysDown.Count > 0;

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>A button is held while its axis is non-zero, and down on the first frame it is held.</summary>
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

        /// <summary>Takes what went down since the last frame.</summary>
        internal static void NextFrame()
        {
            keysDown = new HashSet<KeyCode>(keys.Except(keysLastFrame));
            keysLastFrame = new HashSet<KeyCode>(keys);
            HashSet<string> held = new HashSet<string>(axes.Where(a => a.Value != 0f).Select(a => a.Key));
            buttonsDown = new HashSet<string>(held.Except(buttonsLastFrame));
            buttonsLastFrame = held;
        }
    }
}
