// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour, ...):
// not the engine, only the members that the framework and a host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public Object()
        {
            StandIn.FillSerialized(this, 0);
        }

        internal virtual bool Alive => !destroyed;

        public static implicit operator bool(Object obj) => obj is not null && obj.Alive;

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && !this;

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => StandIn.ScheduleDestroy(obj, t);

        /// <summary>
        /// Does nothing here; in Unity it keeps the object alive when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static GameObject Instantiate(GameObject original) => StandIn.Clone(original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            StandIn.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                foreach (Component c in components.ToArray()) StandIn.Awaken(c);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!required.type.IsAbstract && !GetComponent(required.type)) AddComponent(required.type);
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (active) StandIn.Awaken(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));

        public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;

        public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Includes components on inactive children, unlike Unity, whose GetComponentsInChildren
        /// skips inactive objects unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = components.Where(c => c).OfType<T>().ToList();
            foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>
        /// A tag that is never used gives null here, unlike Unity, which throws when the tag is not
        /// defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag) => StandIn.objects.FirstOrDefault(o => o && o.active && o.tag == tag);

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray()) StandIn.Send(script, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        internal override bool Alive => !destroyed && owner is not null;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public string tag => owner.tag;

        public T GetComponent<T>() where T : class => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : class => owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (routine.MoveNext()) StandIn.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public class WaitForEndOfFrame { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// A plain world-space field, so moving a parent leaves its children where they are, unlike
        /// Unity, where children follow their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parentTransform ? parentTransform.root : this;
        public Vector3 up => rotation * Vector3.up;

        public void SetParent(Transform newParent) => parent = newParent;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}
