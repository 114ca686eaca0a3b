// Stand-in for the Unity engine: the host's frame loop, delayed calls, copies of objects and the scene itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();

        class Scheduled { public MonoBehaviour target; public string method; public double due; public int frame; }
        static readonly List<Scheduled> scheduled = new List<Scheduled>();

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Runs one frame of deltaTime seconds of real time.</summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTimeD += deltaTime;
            Input.BeginFrame();

            foreach (MonoBehaviour b in Live())
                if (!b.awakened && b.gameObject.activeInHierarchy)
                {
                    b.awakened = true;
                    Call(b, "Awake");
                    if (b.enabled) Call(b, "OnEnable");
                }
            foreach (MonoBehaviour b in Live())
                if (b.awakened && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }

            double target = Time.timeD + deltaTime * Time.timeScale;
            // Every fixed step that fits into the frame runs, with no upper bound: a deltaTime of
            // 1 second at the default 0.02 step gives 50 FixedUpdate calls. Unity caps a frame's
            // game time with Time.maximumDeltaTime, a third of a second by default.
            while (Time.fixedTimeD + Time.fixedDeltaTime <= target + 1e-7)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.timeD = Time.fixedTimeD;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Live())
                    if (b.started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
                Rigidbody.Simulate(Time.fixedDeltaTime);
            }
            Time.timeD = target;
            Time.deltaTime = deltaTime * Time.timeScale;

            foreach (Scheduled s in scheduled.Where(s => s.due <= Time.timeD + 1e-7 && s.frame < Time.frameCount).OrderBy(s => s.due).ToList())
            {
                if (scheduled.Remove(s) && s.target) Call(s.target, s.method);
            }

            // Only Update follows the fixed steps here and no LateUpdate is sent, unlike Unity,
            // which calls LateUpdate on enabled behaviours after all Update calls.
            foreach (MonoBehaviour b in Live())
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");

            FlushDestroys();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Quits the running game, then clears the scene, the prefabs and the engine's own state.</summary>
        public static void Reset()
        {
            SendToAll("OnApplicationQuit");
            foreach (GameObject g in scene.ToList()) DestroyNow(g);
            scene.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            scheduled.Clear();
            Time.Reset();
            Input.Reset();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Screen.Reset();
            PlayerPrefs.Unload();
            Shader.globals.Clear();
            SceneManagement.SceneManager.Reset();
            Application.hasQuit = false;
        }

        /// <summary>Takes an object out of the scene; it runs nothing, and Instantiate makes live copies of it.</summary>
        public static GameObject Prefab(GameObject obj)
        {
            foreach (GameObject g in obj.Subtree())
            {
                g.isPrefab = true;
                scene.Remove(g);
                behaviours.RemoveAll(b => b.gameObject == g);
            }
            return obj;
        }

        /// <summary>True once Application.Quit was called.</summary>
        public static bool HasQuit => Application.hasQuit;

        static IEnumerable<MonoBehaviour> Live() => behaviours.ToList().Where(b => b && !b.gameObject.isPrefab);

        internal static void SendToAll(string method)
        {
            foreach (MonoBehaviour b in Live().Where(b => b.started)) Call(b, method);
        }

        internal static void Call(MonoBehaviour target, string method, object arg = null)
        {
            for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(Members | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null) continue;
                try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay) =>
            scheduled.Add(new Scheduled { target = target, method = method, due = Time.timeD + delay, frame = Time.frameCount });

        internal static void Unschedule(MonoBehaviour target, string method) =>
            scheduled.RemoveAll(s => s.target == target && s.method == method);

        internal static void FlushDestroys()
        {
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
        }

        /// <summary>
        /// Destroying only marks objects and drops their behaviours from the lists, and no
        /// OnDisable or OnDestroy message is sent. Unity sends these to the active behaviours of a
        /// destroyed object.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.parentTransform?.children.Remove(g.transform);
                foreach (GameObject d in g.Subtree().ToList())
                {
                    d.destroyed = true;
                    foreach (Component c in d.components) c.destroyed = true;
                    scene.Remove(d);
                }
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (o != null) o.destroyed = true;
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Serialized fields: public ones and those marked [SerializeField], unless [NonSerialized].
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;

        /// <summary>As the engine's serializer does, gives null serialized fields empty values.</summary>
        internal static void FillSerializedFields(object target, int depth = 0)
        {
            // Nested serializable classes are filled only down to depth 4 here, while Unity's
            // serializer goes down to a depth of 10.
            if (depth > 4 || target.GetType().Assembly == typeof(Engine).Assembly) return;
            foreach (FieldInfo f in target.GetType().GetFields(Members).Where(IsSerialized))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                object value = t == typeof(string) ? "" :
                    t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) :
                    t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(t) :
                    IsSerializableClass(t) ? Activator.CreateInstance(t) : null;
                if (value == null) continue;
                f.SetValue(target, value);
                if (IsSerializableClass(t)) FillSerializedFields(value, depth + 1);
            }
        }

        /// <summary>Copies a game object with its whole hierarchy; references inside it point at the copies.</summary>
        internal static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            // Anything other than a game object or component throws here, unlike Unity's
            // Instantiate, which also copies other objects such as ScriptableObject assets.
            GameObject source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("Only game objects and components can be instantiated here.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var sources = source.Subtree().ToList();
            foreach (GameObject g in sources)
            {
                var copy = new GameObject(g.name) { tag = g.tag, layer = g.layer };
                copy.SetActive(g.activeSelf);
                copy.components.Clear();
                map[g] = copy;
                foreach (Component c in g.components)
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.owner = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (GameObject g in sources)
            {
                var copy = (GameObject)map[g];
                foreach (Component c in g.components) CopyFields(c, map[c], map);
                copy.transform = (Transform)map[g.transform];
                if (g != source) copy.transform.parentTransform = (Transform)map[g.transform.parentTransform];
                copy.transform.children = g.transform.children.Select(ch => (Transform)map[ch]).ToList();
                behaviours.AddRange(copy.components.OfType<MonoBehaviour>());
            }
            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position;
            root.transform.localRotation = source.transform.rotation;
            place?.Invoke(root.transform);
            return (T)map[original];
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                    if (!f.IsStatic && !f.IsNotSerialized && (engineType || IsSerialized(f)))
                        f.SetValue(to, MapValue(f.GetValue(from), map));
            }
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate) return value;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object) return value;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                for (Type t = value.GetType(); t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly).Where(f => !f.IsStatic))
                        f.SetValue(copy, MapValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        internal static double timeD, fixedTimeD, unscaledTimeD;

        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledTimeD;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = fixedTimeD = unscaledTimeD = 0;
            deltaTime = unscaledDeltaTime = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1;
            frameCount = 0;
        }
    }
}
