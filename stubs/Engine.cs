// Stand-in for the Unity engine's player loop (not the engine): scenes, messages, coroutines,
// Invoke, Instantiate and Destroy, run one fixed frame at a time by example/. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Parentless objects of the loaded scenes, in the order they were made.
        public static readonly List<GameObject> roots = new List<GameObject>();
        // Code that builds each scene, registered by the start.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;

        internal static string loading;
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float time;
        }

        public static void Reset()
        {
            roots.Clear();
            destroying.Clear();
            invokes.Clear();
            routines.Clear();
            loading = scene = null;
            frame = 0;
            Time.time = 0;
            GUI.pressed = null;
            GUI.drawn.Clear();
            Application.isQuitting = false;
        }

        // Active objects, depth first: an inactive object hides its children.
        internal static IEnumerable<GameObject> Objects() => roots.ToArray().SelectMany(Walk);

        static IEnumerable<GameObject> Walk(GameObject o) =>
            o.activeSelf ? new[] { o }.Concat(o.transform.children.ToArray().SelectMany(c => Walk(c.gameObject))) : Enumerable.Empty<GameObject>();

        static List<MonoBehaviour> Behaviours() =>
            Objects().SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed).ToList();

        public static void Frame()
        {
            foreach (var b in Behaviours())
            {
                Wake(b);
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in Behaviours().Where(b => b.started)) Send(b, "Update");

            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (!call.owner.destroyed) Send(call.owner, call.method);
            }
            foreach (var r in routines.Where(r => r.frame <= frame && r.time <= Time.time).ToList()) Step(r);

            GUI.drawing = new List<string>();
            foreach (var b in Behaviours().Where(b => b.started)) Send(b, "OnGUI");
            GUI.drawn = GUI.drawing;
            GUI.pressed = null;

            foreach (var o in destroying.Where(o => !o.destroyed).ToList())
            {
                if (o.transform.parent is null) roots.Remove(o); else o.transform.parent.children.Remove(o.transform);
                MarkDestroyed(o);
            }
            destroying.Clear();
            if (loading != null) Load();

            frame++;
            Time.time = frame * Time.deltaTime;
        }

        static void MarkDestroyed(GameObject o)
        {
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            o.transform.children.ForEach(c => MarkDestroyed(c.gameObject));
        }

        // Every object not kept by DontDestroyOnLoad goes; the new scene is built whole before its Awakes.
        static void Load()
        {
            foreach (var root in roots.Where(r => !r.kept).ToList())
            {
                roots.Remove(root);
                MarkDestroyed(root);
            }
            scene = loading;
            loading = null;
            scenes[scene]();
            roots.ToList().ForEach(Wake);
        }

        internal static void Wake(GameObject o)
        {
            if (o.activeInHierarchy) Walk(o).SelectMany(c => c.GetComponents<MonoBehaviour>()).ToList().ForEach(Wake);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
            {
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return method;
        }

        // A message by name, public or private; an exception is printed and ends this call alone.
        internal static void Send(MonoBehaviour b, string name, object value = null)
        {
            var method = Method(b.GetType(), name);
            try
            {
                method?.Invoke(b, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        // Runs to the next yield: null waits one frame, WaitForSeconds waits game time.
        static void Step(Routine r)
        {
            try
            {
                if (!r.owner.destroyed && r.body.MoveNext())
                {
                    r.frame = frame + 1;
                    r.time = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            routines.Remove(r);
        }

        // Copies the whole hierarchy; a field that points into the original's points into the copy.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Copy(original, map);
            clone.name = original.name + "(Clone)";
            foreach (var copy in map.Values)
            {
                for (var type = copy.GetType(); type != typeof(object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object value && map.TryGetValue(value, out var mapped)) field.SetValue(copy, mapped);
                    }
                }
            }
            clone.transform.parent = parent;
            Wake(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.Copy();
            map[original] = copy;
            copy.components = original.components.Select(c => (Component)(map[c] = c.Copy())).ToList();
            copy.transform.children = original.transform.children.Select(c => Copy(c.gameObject, map).transform).ToList();
            return copy;
        }
    }
}
