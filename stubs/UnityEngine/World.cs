// Stand-in for the Unity engine (the host program, not rebuilt): the loaded world, its frame
// loop, messages, coroutines, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> pending = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frameCount;
        private static bool loading;

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            }
            return methods[(type, name)] = found;
        }

        // Sends a message; like Unity, an exception in it is written to the console and the frame goes on.
        internal static void Send(Component c, string name, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return;
            try
            {
                // The return value is dropped, so a message method that is an IEnumerator, such as
                // a coroutine Start, only builds its enumerator here; Unity would run it as a
                // coroutine.
                m.Invoke(c, m.GetParameters().Length == args.Length ? args : null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(go => go.activeInHierarchy && !go.destroyed)
                .SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed).ToList();
        }

        internal static void SendAll(string name, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours()) Send(b, name, args);
        }

        internal static void Wake(Component c)
        {
            if (loading || !(c is MonoBehaviour b) || b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        // Wakes what a newly active part of the hierarchy holds; reEnable also sends OnEnable to the awake.
        internal static void Activate(GameObject go, bool reEnable = false)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour b && b.awoken && reEnable && b.enabled) Send(b, "OnEnable");
                else Wake(c);
            }
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject, reEnable);
        }

        internal static void FillEmpty(object o)
        {
            foreach (FieldInfo f in Serialized(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(o, "");
                else if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
                }
            }
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
            {
                foreach (FieldInfo f in Serialized(pair.Key.GetType()))
                {
                    if (Copy(f.GetValue(pair.Key), map, out object value)) f.SetValue(pair.Value, value);
                }
            }
            Activate(copy);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true);
            map[source] = go;
            go.SetActive(source.activeSelf);
            go.transform.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                map[c] = c is Transform && c.GetType() == typeof(Transform) ? go.transform : go.AddRaw(c.GetType(), false);
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // Copies a serialized value as Unity's serializer does; references inside the copy point at the copy.
        private static bool Copy(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o)
            {
                if (map.TryGetValue(o, out Object mapped)) copy = mapped;
                return true;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(Copy(array.GetValue(i), map, out object e) ? e : null, i);
                copy = result;
                return true;
            }
            if (value is IList list && type.IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(type);
                foreach (object item in list) result.Add(Copy(item, map, out object e) ? e : null);
                copy = result;
                return true;
            }
            if (!type.IsSerializable) return false;
            copy = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Serialized(type))
            {
                if (Copy(f.GetValue(value), map, out object e)) f.SetValue(copy, e);
            }
            return true;
        }

        internal static void Destroy(Object o)
        {
            if (!(o is null)) pending.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed || o is Transform t && !t.gameObject.destroyed) return;
            o.destroyed = true;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is MonoBehaviour b && b.awoken)
            {
                // Only OnDestroy is sent; unlike Unity, a behaviour that was enabled and active
                // gets no OnDisable before it.
                Send(b, "OnDestroy");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            c.steppedFrame = frameCount;
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    continue;
                }
                // Any yielded value other than these four waits just one frame here, a nested
                // IEnumerator included, whereas Unity runs a yielded IEnumerator as a nested
                // coroutine and waits for it to finish.
                bool ready = endOfFrame ? c.wait is WaitForEndOfFrame
                    : c.steppedFrame < frameCount && (c.wait is WaitForSeconds ? Time.time >= c.resumeAt
                        : c.wait is WWW www ? www.isDone
                        : c.wait is Coroutine inner ? inner.done
                        : !(c.wait is WaitForEndOfFrame));
                if (ready) Step(c);
            }
        }

        internal static void Frame(float deltaTime)
        {
            frameCount++;
            Time.Advance(deltaTime);
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Send(b, "Update");
            RunCoroutines(false);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Send(b, "LateUpdate");
            Network.Tick();
            RunCoroutines(true);
            List<Object> doomed = pending.ToList();
            pending.Clear();
            foreach (Object o in doomed) DestroyNow(o);
            Input.EndFrame();
        }

        internal static void LoadLevel(int level)
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.keep).ToList()) DestroyNow(go);
            Application.loadedLevel = level;
            // As Unity, the whole level is built before its objects wake, in the order they were made.
            int first = objects.Count;
            loading = true;
            try
            {
                Host.levelBuilder?.Invoke(level);
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.Skip(first).Where(go => go.activeInHierarchy && !go.destroyed).ToList())
            {
                foreach (Component c in go.components.ToList()) Wake(c);
            }
            SendAll("OnLevelWasLoaded", level);
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            pending.Clear();
            coroutines.Clear();
        }
    }
}
