// Stand-in for the part of the Unity engine that runs scripts: the lifecycle messages, coroutines,
// the frame loop, delayed destroys, Instantiate's copy and the scene serializer's empty defaults.
// The host (example/) builds the objects and calls RunFrame; this is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame: Start, physics, Update, coroutines, LateUpdate, then due destroys.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (var b in Live()) if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            // Physics steps exactly once per frame with the frame's delta, and no FixedUpdate
            // message is sent; Unity steps physics on its fixed timestep, zero or more times per
            // frame, and calls FixedUpdate before each step.
            Physics.Simulate(deltaTime);
            foreach (var b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            foreach (var b in Live())
                foreach (var co in b.coroutines.ToList())
                    if (!co.done && co.startedFrame < Time.frameCount && Time.time >= co.resumeAt - 1e-4f) Step(b, co);
            foreach (var b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            foreach (var d in pendingDestroys.ToList())
                if (d.at <= Time.time + 1e-4f) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
        }

        /// <summary>Unloads everything, as leaving the scene does: OnDisable runs, then every object is gone.</summary>
        public static void Clear()
        {
            foreach (var g in GameObject.all.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            pendingDestroys.Clear();
            Time.time = 0; Time.frameCount = 0;
            Input.Reset();
            Application.isQuitting = false;
            Cursor.lockState = CursorLockMode.None;
        }

        static List<MonoBehaviour> Live() =>
            GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();

        internal static void Step(MonoBehaviour b, Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
            if (!more) { co.done = true; b.coroutines.Remove(co); return; }
            co.startedFrame = Time.frameCount;
            // Only WaitForSeconds delays a coroutine here; any other yielded value, including a
            // nested coroutine or WaitUntil, resumes it on the next frame, whereas Unity waits for
            // the nested coroutine to finish or the condition to hold.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
            {
                for (Type t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                messages[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException?.ToString()); }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy && !b.destroyed) { b.onEnabled = true; Send(b, "OnEnable"); }
        }

        internal static void Sleep(MonoBehaviour b, bool stopCoroutines)
        {
            if (stopCoroutines) b.StopAllCoroutines();
            if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (g.activeInHierarchy != nowActive) return;
                if (nowActive) Wake(b); else Sleep(b, true);
            }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.activeSelf && child.gameObject.activeInHierarchy == nowActive) ActiveChanged(child.gameObject, nowActive);
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) ActiveChanged(g, false);
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                // Components are only flagged as destroyed and no OnDestroy message is sent,
                // unlike Unity, which calls OnDestroy on destroyed scripts whose object had been
                // active.
                foreach (var c in g.components) c.destroyed = true;
                GameObject.all.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b) Sleep(b, true);
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        /// <summary>Instantiate: copies the hierarchy, its components and their serialized fields,
        /// pointing references inside the original hierarchy at the copy.</summary>
        internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject Clone(GameObject s, Transform parent)
            {
                var g = new GameObject(s.name) { tag = s.tag };
                g.SetActive(false);
                map[s] = g; map[s.transform] = g.transform;
                g.transform.SetParent(parent, false);
                g.transform.localPosition = s.transform.localPosition;
                g.transform.localRotation = s.transform.localRotation;
                foreach (var c in s.components.Skip(1))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = g;
                    g.components.Add(copy);
                    map[c] = copy;
                }
                foreach (var child in s.transform.children) Clone(child.gameObject, g.transform);
                return g;
            }
            GameObject root = Clone(src, null);
            root.name = src.name + "(Clone)";
            root.transform.position = position ?? src.transform.position;
            root.transform.rotation = rotation ?? src.transform.rotation;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Serialized(f) || (t.Assembly == typeof(Object).Assembly && !f.IsInitOnly && t != typeof(MonoBehaviour) && !typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(f.FieldType)))
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            // Awake and OnEnable run once the whole copy holds its values, as in Unity.
            void Restore(GameObject s)
            {
                var g = (GameObject)map[s];
                if (s != src) g.SetActive(s.activeSelf);
                foreach (var child in s.transform.children) Restore(child.gameObject);
            }
            Restore(src);
            root.SetActive(src.activeSelf);
            return map[original];
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o && map.TryGetValue(o, out var m)) return m;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) nl.Add(Remap(x, map));
                return nl;
            }
            return v;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) &&
            f.DeclaringType.Assembly != typeof(Object).Assembly;

        /// <summary>As the scene serializer does: null strings, arrays, lists and [Serializable]
        /// classes among serialized fields become empty values.</summary>
        internal static void FillSerialized(object target, int depth = 0)
        {
            if (depth > 4) return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    object v = ft == typeof(string) ? "" :
                        ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) :
                        ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(ft) :
                        ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) ? Activator.CreateInstance(ft, true) : null;
                    if (v == null) continue;
                    f.SetValue(target, v);
                    if (!(v is string) && !(v is IEnumerable)) FillSerialized(v, depth + 1);
                }
        }
    }
}
