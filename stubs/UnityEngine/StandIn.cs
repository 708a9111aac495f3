// Stand-in for the Unity engine's player loop: the host's entry points (Frame, input feed, Reset)
// and the engine's own work behind them. Not the engine; only what the framework needs to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static double time;

        /// <summary>URLs that Application.OpenURL was asked to open, in order.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        /// <summary>Set once Application.Quit has been asked for.</summary>
        public static bool quitRequested;

        public static void SetAxis(string name, float value) => Input.axes[name] = value;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.keys.Add(key);
            else Input.keys.Remove(key);
        }

        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;

        /// <summary>Runs one frame in the engine's order.</summary>
        public static void Frame(float deltaTime)
        {
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Time.time = (float)time;
            Input.NextFrame();
            foreach (MonoBehaviour script in Scripts())
            {
                if (!script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            // FixedUpdate and the physics step run exactly once per call with the frame's own
            // deltaTime, unlike Unity, which runs them zero or more times per frame on a fixed
            // timestep.
            Broadcast("FixedUpdate");
            Physics.Step(deltaTime);
            foreach (AudioSource source in Live<AudioSource>()) source.Advance(deltaTime);
            Broadcast("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                MonoBehaviour owner = coroutine.owner;
                if (!owner || !owner.gameObject.activeSelf || !coroutine.routine.MoveNext()) coroutines.Remove(coroutine);
            }
            Broadcast("LateUpdate");
            foreach (var entry in destroys.ToArray())
            {
                if (entry.due > time + 1e-6) continue;
                destroys.Remove(entry);
                DestroyNow(entry.target);
            }
        }

        /// <summary>Empties the scene and zeroes time, input and the engine's records.</summary>
        public static void Reset()
        {
            foreach (GameObject obj in objects.ToArray()) DestroyNow(obj);
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            time = 0;
            Time.time = Time.deltaTime = 0f;
            Input.axes.Clear();
            Input.keys.Clear();
            Input.mousePosition = Vector3.zero;
            Input.NextFrame();
            openedURLs.Clear();
            quitRequested = false;
            Physics.Reset();
            SceneManager.Reset();
            Screen.Reset();
            QualitySettings.Reset();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.started && script) Send(script, message);
            }
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            Live<MonoBehaviour>().Where(s => s.enabled && s.awoken).ToArray();

        internal static IEnumerable<T> Live<T>() where T : Component =>
            objects.ToArray().Where(o => o && o.activeSelf).SelectMany(o => o.components.OfType<T>().Where(c => c)).ToArray();

        internal static void Awaken(Component component)
        {
            if (component.awoken || !component) return;
            component.awoken = true;
            if (component is MonoBehaviour script) Send(script, "Awake");
        }

        /// <summary>Calls a message by name on the script's class or its bases, whatever its access.</summary>
        internal static void Send(MonoBehaviour script, string message, object argument = null)
        {
            Type type = script.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside a message leaves Send and so ends the whole Frame or
                // activation, unlike Unity, which logs the exception and goes on calling the other
                // scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>The engine never leaves a serializable field empty: events and [Serializable] classes get instances.</summary>
        internal static void FillSerialized(object target, int depth)
        {
            if (depth > 7) return;
            // Only public fields are filled, unlike Unity, which also serializes private fields
            // marked [SerializeField].
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (type.IsValueType || typeof(Object).IsAssignableFrom(type) || !Serializable(type)) continue;
                object value = field.GetValue(target);
                if (value == null && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(type);
                    field.SetValue(target, value);
                }
                if (value != null && !(value is UnityEventBase) && !(value is IEnumerable)) FillSerialized(value, depth + 1);
            }
        }

        static bool Serializable(Type type) =>
            typeof(UnityEventBase).IsAssignableFrom(type) || (type.IsClass && !type.IsAbstract && IsSerializable(type) && type != typeof(string));

        static bool IsSerializable(Type type) => type.IsDefined(typeof(SerializableAttribute), false);

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (target) destroys.Add((target, time + delay));
        }

        static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is GameObject obj)
            {
                foreach (Transform child in obj.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component component in obj.components.ToArray()) DestroyNow(component);
                obj.transform.parent = null;
                objects.Remove(obj);
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour script && script.awoken) Send(script, "OnDestroy");
                component.gameObject.components.Remove(component);
            }
            target.destroyed = true;
        }

        internal static GameObject Clone(GameObject original) =>
            Clone(original, original.transform.position, original.transform.rotation);

        /// <summary>Copies a GameObject with its children and components; references into its own hierarchy point at the copy.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copies = new List<(Component from, Component to)>();
            GameObject root = CloneHierarchy(original, null, map, copies);
            root.name = original.name + "(Clone)";
            foreach (var (from, to) in copies) CopyFields(from, to, map);
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var (_, to) in copies)
            {
                if (to.gameObject.activeSelf) Awaken(to);
            }
            return root;
        }

        static GameObject CloneHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> copies)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = false };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.parent = parent;
            copies.Add((original.transform, copy.transform));
            foreach (Component component in original.components.Where(c => c && !(c is Transform)))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
                copies.Add((component, clone));
            }
            foreach (Transform child in original.transform.children) CloneHierarchy(child.gameObject, copy.transform, map, copies);
            copy.active = original.activeSelf;
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                // Only public fields are copied into the clone, unlike Unity's Instantiate, which
                // also copies private fields marked [SerializeField].
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(to, CopyValue(field.GetValue(from), field.GetValue(to), map));
                }
            }
        }

        static object CopyValue(object value, object current, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object obj: return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case UnityEventBase _: return current;
                case Array array:
                    Array items = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) items.SetValue(CopyValue(array.GetValue(i), null, map), i);
                    return items;
                case IList list when value.GetType().IsGenericType:
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, null, map));
                    return copy;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string) return value;
            if (!IsSerializable(type) || value is IEnumerable) return current;
            object result = current ?? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, result, map);
            return result;
        }
    }
}
