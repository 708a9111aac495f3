// Stand-in for the Unity engine's animation, audio and rendering components: they keep the state
// that the framework sets and reads; nothing is drawn or heard. Not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<int, string> states = new Dictionary<int, string>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public bool applyRootMotion;

        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out int value) ? value : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        /// <summary>A set trigger reads true through GetBool until it is reset.</summary>
        public void SetTrigger(string name) => bools[name] = true;
        public void ResetTrigger(string name) => bools[name] = false;

        public void Play(string stateName, int layer) => states[layer] = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = states.TryGetValue(layer, out string s) ? s : null };
        public void StopPlayback() { }

        public void SetLayerWeight(int layerIndex, float weight) => weights[layerIndex] = weight;
        /// <summary>
        /// An unset layer gives 0 here, the base layer included, unlike Unity, where the base
        /// layer's weight is always 1.
        /// </summary>
        public float GetLayerWeight(int layerIndex) => weights.TryGetValue(layerIndex, out float weight) ? weight : 0f;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    public class AnimationClip : Object { }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, panStereo;
        public float time;

        public bool isPlaying { get; private set; }
        public int timeSamples => clip ? (int)(time * clip.frequency) : 0;

        public void Play()
        {
            time = 0f;
            isPlaying = clip;
        }

        public void Stop() => isPlaying = false;

        internal void Advance(float deltaTime)
        {
            if (!isPlaying || !enabled) return;
            time += deltaTime * pitch;
            if (time >= clip.length) Stop();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => StandIn.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        /// <summary>Orthographic, looking along +Z from the camera's position; z is taken from the point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            return new Vector3(transform.position.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                               transform.position.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                               transform.position.z + position.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public bool flipX, flipY;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class ParticleSystem : Component
    {
        bool looping = true;

        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        /// <summary>A handle: setting loop on a copy changes the system.</summary>
        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;
        /// <summary>
        /// particleCount here only grows because no particle ever dies, unlike Unity, where
        /// particles are removed when their lifetime ends.
        /// </summary>
        public void Emit(int count) => particleCount += count;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public bool loop
            {
                get => system.looping;
                set => system.looping = value;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Accepts any name and always returns true here, unlike Unity, which returns false
            // when no exposed parameter has that name.
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
