// Stand-in for the Unity engine (the host program, not rebuilt): objects, components and their
// messages, run for real in one process; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public static void Destroy(Object o) { World.Destroy(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.keep = true;
        }

        public static Object Instantiate(Object original) { return World.Clone(original); }

        public static T Instantiate<T>(T original) where T : Object { return (T)World.Clone(original); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            IEnumerable<GameObject> live = World.objects.Where(go => go.activeInHierarchy && !go.destroyed);
            if (typeof(T) == typeof(GameObject)) return live.Cast<T>().ToArray();
            return live.SelectMany(go => go.components).OfType<T>().Where(c => c).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        private bool active = true;

        public Transform transform { get; internal set; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inWorld)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inWorld) World.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            return World.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy && !go.destroyed);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (World.objects.Contains(this)) World.Activate(this);
        }

        public T GetComponent<T>() { return components.Where(c => c).OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = AddRaw(type, true);
            if (World.objects.Contains(this) && activeInHierarchy)
            {
                foreach (Component added in components.ToList()) World.Wake(added);
            }
            return c;
        }

        // Adds without messages: honours [RequireComponent]; a RectTransform replaces the Transform.
        internal Component AddRaw(Type type, bool required)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (required && GetComponent(req.type) == null) AddRaw(req.type, true);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            World.FillEmpty(c);
            if (c is Transform t)
            {
                t.CopyFrom(transform);
                components[0] = t;
                transform = t;
            }
            else
            {
                components.Add(c);
            }
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                bool was = m_Enabled;
                m_Enabled = value;
                if (!was && value && this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                {
                    World.Send(this, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type) { this.type = type; }
    }
}
