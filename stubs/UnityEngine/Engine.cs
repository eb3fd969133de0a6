// Stand-in for the Unity engine's player loop: it holds the scene, wakes it, steps frames
// (Start, plain physics and trigger entry, Update, coroutines, LateUpdate, end of frame),
// instantiates, destroys and finds objects. Engine itself is not Unity API: it is how the example
// and the tests do the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes only to the console, whereas Unity sends the message to its own log.
        /// </summary>
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
    }

    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s, so deltaTime never varies here, unlike Unity, where it
        /// follows the real time between frames.
        /// </summary>
        const float FrameTime = 1f / 60f;

        class Routine
        {
            public Component owner;
            public string name;
            public IEnumerator body;
            public object wait;
            public int frame;
            public double until;
            public bool done;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool loaded;
        static int frame;

        /// <summary>
        /// An empty scene, playing, on a fresh device: time, prefs, touches and the opened address
        /// start over.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            loaded = false;
            frame = 0;
            Time.now = 0;
            Time.deltaTime = 0;
            PlayerPrefs.DeleteAll();
            Input.touches = new Touch[0];
            Application.openedURL = null;
            Application.isPlaying = true;
        }

        /// <summary>
        /// Makes the hierarchy an asset: outside the scene, never woken or updated.
        /// </summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.isAsset = true;
                objects.Remove(t.gameObject);
            }
            return root;
        }

        /// <summary>
        /// Loads the built scene: Awake on every active component.
        /// </summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    Wake(go);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                frame++;
                Time.deltaTime = FrameTime;
                Time.now += FrameTime;
                foreach (MonoBehaviour b in Live<MonoBehaviour>())
                {
                    if (!b.started && IsLive(b))
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                }
                // Bodies move once per frame, before Update, whereas Unity steps physics on its
                // own fixed timestep around FixedUpdate.
                MoveBodies();
                EnterTriggers();
                Each("Update");
                RunRoutines(false);
                Each("LateUpdate");
                RunRoutines(true);
            }
        }

        public static void Run(float seconds)
        {
            // Rounds up to whole frames, so at least the given seconds pass.
            Step((int)Math.Ceiling(seconds / FrameTime));
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        static bool InScene(GameObject go)
        {
            return !go.destroyed && !go.isAsset && go.activeInHierarchy;
        }

        static bool IsLive(Behaviour b)
        {
            return b.awoken && b.enabled && !b.destroyed && InScene(b.gameObject);
        }

        internal static List<T> Live<T>() where T : Component
        {
            return objects.Where(InScene).SelectMany(go => go.components.OfType<T>()).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started && IsLive(b))
                    Call(b, message);
        }

        internal static void Wake(GameObject go)
        {
            if (!loaded || go.isAsset || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        internal static Component Add(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            if (go.components.Count > 1)
                Wake(go);
            return c;
        }

        internal static T Find<T>() where T : Component
        {
            return Live<T>().FirstOrDefault();
        }

        /// <summary>
        /// Destruction takes effect at once, OnDestroy included, whereas Unity delays the actual
        /// destruction until after the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Destroy(child.gameObject);
                foreach (Component c in go.components)
                {
                    if (c.awoken)
                        Call(c, "OnDestroy");
                    c.destroyed = true;
                }
                go.transform.parent = null;
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                if (component.awoken)
                    Call(component, "OnDestroy");
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return methods[(type, name)] = found;
        }

        /// <summary>
        /// Sends a message: the method of that name on the class or its bases, public or not.
        /// </summary>
        internal static void Call(Component c, string name, object value = null)
        {
            MethodInfo method = FindMethod(c.GetType(), name);
            if (method != null)
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 1 ? new[] { value } : null, null);
        }

        internal static Coroutine StartRoutine(Component owner, IEnumerator body, string name)
        {
            var routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        internal static void StopRoutines(Component owner, string name)
        {
            foreach (Routine r in routines)
                if (r.owner == owner && (name == null || r.name == name))
                    r.done = true;
        }

        static void Advance(Routine r)
        {
            if (!r.body.MoveNext())
            {
                r.done = true;
                return;
            }
            r.wait = r.body.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds seconds)
                r.until = Time.now + seconds.seconds - 1e-6;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.done)
                    continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    r.done = true;
                    continue;
                }
                bool ready = r.wait is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && (r.wait is WaitForSeconds ? Time.now >= r.until : frame > r.frame);
                if (ready)
                    Advance(r);
            }
            routines.RemoveAll(r => r.done);
        }

        static void MoveBodies()
        {
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                if (body.isKinematic)
                    continue;
                // Velocity alone moves the body: no gravity is applied and bodies pass through
                // each other, unlike Unity's physics.
                Vector3 move = body.velocity * Time.deltaTime;
                // Only constraints exactly equal to FreezePositionX keep x fixed here, while Unity
                // reads the constraints as flags, so a combination that includes FreezePositionX
                // freezes x too.
                if (body.constraints == RigidbodyConstraints.FreezePositionX)
                    move.x = 0;
                body.transform.position = body.transform.position + move;
            }
        }

        /// <summary>
        /// OnTriggerEnter(other) goes to a trigger's object once each time a box starts to overlap it.
        /// </summary>
        static void EnterTriggers()
        {
            // Any enabled trigger that overlaps another enabled collider gets OnTriggerEnter, with
            // no Rigidbody needed, and no OnTriggerStay or OnTriggerExit is ever sent; Unity sends
            // trigger messages only when one of the pair has a Rigidbody.
            List<Collider> colliders = Live<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.destroyed || b.destroyed || !a.Overlaps(b))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    if (a.isTrigger)
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                    if (b.isTrigger)
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            }
            touching = now;
        }

        /// <summary>
        /// Copies the whole hierarchy with its components' fields; references into the hierarchy
        /// point at the copies. The copy wakes when the scene is loaded.
        /// </summary>
        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Unity runs Awake inside the Instantiate call itself, whereas here Wake does nothing
            // until Load has run.
            Wake(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { active = source.active };
            copy.transform.parent = parent;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Serialized fields only: public ones, and every field of the engine's own classes, less
        /// those marked NonSerialized and delegates.
        /// </summary>
        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Private fields of the game's own classes are never copied, even when marked
                    // with SerializeField, which Unity would copy.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType) || !(f.IsPublic || t.Assembly == typeof(Engine).Assembly))
                        continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value != null && value.GetType().IsClass && Attribute.IsDefined(value.GetType(), typeof(SerializableAttribute)) && !(value is string))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
