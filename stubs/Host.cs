// Stand-in host for the Unity player: the frame loop, scene loads, prefabs, input, contacts and a
// reset for tests. This is the one class Unity itself lacks; everything else here mirrors Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<MonoBehaviour> deferredAwake;
        static string pendingScene;
        static int frameCount;

        /// <summary>Everything Debug.Log wrote, oldest first.</summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>When set, Debug.Log also writes to the console.</summary>
        public static bool echo;
        public static string sceneName = string.Empty;
        public static int screenWidth = 1920;
        public static int screenHeight = 1080;
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

        /// <summary>Clears every object, scene, saved pref, input and service state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            sceneBuilders.Clear();
            deferredAwake = null;
            pendingScene = null;
            frameCount = 0;
            log.Clear();
            sceneName = string.Empty;
            screenWidth = 1920;
            screenHeight = 1080;
            internetReachability = NetworkReachability.NotReachable;
            Time.timeScale = 1f;
            Time.elapsed = 0;
            Time.deltaTime = FrameTime;
            PlayerPrefs.prefs.Clear();
            Input.Clear();
            Input.axes.Clear();
            Random.InitState(0);
            UnityStandardAssets.CrossPlatformInput.Joystick.resetPosition = false;
            admob.Admob.Reset();
            Soomla.Store.SoomlaStore.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
        }

        // ---- scenes and prefabs -------------------------------------------------------------

        /// <summary>Registers what a scene holds; SceneManager.LoadScene(name) builds it.</summary>
        public static void AddScene(string name, Action builder) { sceneBuilders[name] = builder; }

        /// <summary>
        /// Builds objects as a scene load does: Awake runs once everything is made and wired.
        /// </summary>
        public static void Build(Action builder)
        {
            bool outer = deferredAwake == null;
            if (outer) deferredAwake = new List<MonoBehaviour>();
            builder();
            if (!outer) return;
            List<MonoBehaviour> pending = deferredAwake;
            deferredAwake = null;
            foreach (MonoBehaviour b in pending)
                if (b && b.gameObject.inScene && b.gameObject.activeInHierarchy) Awaken(b);
        }

        /// <summary>Loads a scene now: the next frame's pending load, without the frame.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject g in SceneObjects().Where(g => !g.transform.root.gameObject.kept)) DestroyNow(g);
            sceneName = name;
            Debug.Log("Scene loaded: " + name);
            Action builder;
            if (sceneBuilders.TryGetValue(name, out builder)) Build(builder);
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>A GameObject kept out of the scene, only to be copied.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject g = null;
            Build(() =>
            {
                g = new GameObject(name) { prefab = true };
                foreach (Type t in components) g.AddComponent(t);
            });
            return g;
        }

        public static AudioClip Clip(string name, float length, int frequency = 44100)
        {
            return new AudioClip { name = name, clipLength = length, clipFrequency = frequency };
        }

        public static Sprite Sprite(string name) { return new Sprite { name = name }; }

        public static AnimationClip AnimationClip(float length) { return new AnimationClip { clipLength = length }; }

        // ---- input and contacts ----------------------------------------------------------------

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        /// <summary>The button is down for the next frame only.</summary>
        public static void PressButton(string name) { Input.buttonsDown.Add(name); }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        /// <summary>A finger touches the screen at a pixel position for the next frame.</summary>
        public static void Touch(Vector2 position, TouchPhase phase = TouchPhase.Began)
        {
            Input.touches.Add(new Touch { position = position, phase = phase });
        }

        public static void TriggerEnter(GameObject a, GameObject b) { Contact("OnTriggerEnter2D", a, b, false); }
        public static void TriggerExit(GameObject a, GameObject b) { Contact("OnTriggerExit2D", a, b, false); }
        public static void CollisionEnter(GameObject a, GameObject b) { Contact("OnCollisionEnter2D", a, b, true); }
        public static void CollisionExit(GameObject a, GameObject b) { Contact("OnCollisionExit2D", a, b, true); }

        /// <summary>
        /// Unlike Unity, a contact here needs no Rigidbody2D on either side and does not check
        /// whether a collider is a trigger. In Unity, trigger messages need a trigger collider, and
        /// any contact needs a Rigidbody2D on one side.
        /// </summary>
        static void Contact(string message, GameObject a, GameObject b, bool collision)
        {
            Collider2D ca = a.GetComponent<Collider2D>();
            Collider2D cb = b.GetComponent<Collider2D>();
            // Only two enabled colliders of active objects touch.
            if (!ca || !cb || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy) return;
            Deliver(a, message, collision ? (object)new Collision2D(cb) : cb);
            Deliver(b, message, collision ? (object)new Collision2D(ca) : ca);
        }

        static void Deliver(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                if (b && Find(b.GetType(), message, 1) != null) Call(b, message, new[] { argument });
        }

        // ---- the frame loop --------------------------------------------------------------------

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        public static void Frame()
        {
            if (pendingScene != null) LoadScene(pendingScene);
            frameCount++;
            Input.NextFrame();
            // Each frame advances by exactly FrameTime times timeScale, whereas Unity's deltaTime
            // measures the real time the last frame took.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.elapsed += Time.deltaTime;

            foreach (MonoBehaviour b in Running())
            {
                if (b.started || !Running(b) || pendingDestroy.Contains(b) || Destroying(b.gameObject)) continue;
                b.started = true;
                object result = Call(b, "Start", new object[0]);
                if (result is IEnumerator routine) StartCoroutine(b, routine, null);
            }

            // Bodies only move by velocity times deltaTime, and this happens before FixedUpdate.
            // FixedUpdate then runs exactly once per frame. In Unity, FixedUpdate runs zero or
            // more times per frame on its own timestep, and the physics step follows it.
            foreach (Rigidbody2D body in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            Each("FixedUpdate");
            Each("Update");

            foreach (AudioSource source in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<AudioSource>())
                source.Advance(Time.deltaTime);

            foreach (Coroutine c in coroutines.Where(c => !c.endOfFrame).ToList())
                if (Ready(c)) Step(c);
            foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.target) Call(i.target, i.method, new object[0]);
            }

            Each("LateUpdate");

            foreach (Coroutine c in coroutines.Where(c => c.endOfFrame).ToList())
                if (!c.done) Step(c);

            coroutines.RemoveAll(c => c.done);
            List<Object> destroys = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (Object o in destroys) DestroyNow(o);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Running())
                if (b.started && Running(b)) Call(b, message, new object[0]);
        }

        static List<MonoBehaviour> Running()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        static bool Running(MonoBehaviour b) { return b && b.enabled && b.awoken && b.gameObject.inScene && b.gameObject.activeInHierarchy; }

        /// <summary>As Unity: a behaviour destroyed before its first frame never starts.</summary>
        static bool Destroying(GameObject g)
        {
            return pendingDestroy.Contains(g) || (g.transform.parent != null && Destroying(g.transform.parent.gameObject));
        }

        static bool Ready(Coroutine c)
        {
            if (c.done || c.yieldedFrame == frameCount) return false;
            if (c.waitFor != null) return c.waitFor.done;
            return Time.time >= c.resumeAt;
        }

        // ---- object services used by the engine types --------------------------------------------

        internal static List<GameObject> SceneObjects() { return objects.Where(g => g.inScene).ToList(); }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.awoken) return;
            if (deferredAwake != null) { deferredAwake.Add(b); return; }
            b.awoken = true;
            Call(b, "Awake", new object[0]);
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy to the removed behaviours, unlike Unity,
        /// which calls OnDestroy on behaviours that were awake.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (GameObject part in Hierarchy(g).ToList())
                {
                    foreach (Component c in part.components.ToList()) DestroyNow(c);
                    part.destroyed = true;
                    objects.Remove(part);
                }
                if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
                return;
            }
            Component component = (Component)o;
            component.destroyed = true;
            if (!(component is Transform)) component.gameObject.components.Remove(component);
            if (component is MonoBehaviour b) StopCoroutines(b);
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)b)) c.done = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = owner, methodName = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext())
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.yieldedFrame = frameCount;
                c.endOfFrame = yielded is WaitForEndOfFrame;
                c.waitFor = yielded as Coroutine;
                WaitForSeconds wait = yielded as WaitForSeconds;
                c.resumeAt = wait != null ? Time.time + wait.seconds : 0f;
                if (c.endOfFrame) c.yieldedFrame = -1;
                return;
            }
        }

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, parameters), out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            methods[(type, name, parameters)] = found;
            return found;
        }

        /// <summary>Calls a method by name whatever its access; nothing when it has none.</summary>
        internal static object Call(object target, string name, object[] arguments)
        {
            MethodInfo m = Find(target.GetType(), name, arguments.Length);
            return m == null ? null : m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void SendMessage(GameObject target, string name, object[] arguments)
        {
            bool received = false;
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                if (Find(b.GetType(), name, arguments.Length) == null) continue;
                received = true;
                Call(b, name, arguments);
            }
            // This throws when no behaviour has the method, where Unity's SendMessage, which
            // requires a receiver by default, logs an error and keeps running.
            if (!received) throw new MissingMethodException("SendMessage " + name + " has no receiver!");
        }

        // ---- Instantiate -------------------------------------------------------------------------

        internal static T Copy<T>(T original, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (!source) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.transform.localPosition = position ?? source.transform.position;
            foreach (MonoBehaviour b in Hierarchy(copy).Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                Awaken(b);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActiveQuietly(source.activeSelf);
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // As Unity: serialized fields are copied, the rest keep their initial values.
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly;
                    if (!serialized || f.IsNotSerialized || f.IsInitOnly) continue;
                    object value = f.GetValue(source);
                    object mapped;
                    if (Map(value, map, out mapped)) f.SetValue(copy, mapped);
                }
            }
        }

        static bool Map(object value, Dictionary<object, object> map, out object mapped)
        {
            mapped = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object)
            {
                object inside;
                if (map.TryGetValue(value, out inside)) mapped = inside;
                return true;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    Map(array.GetValue(i), map, out element);
                    copy.SetValue(element, i);
                }
                mapped = copy;
                return true;
            }
            if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    object element;
                    Map(item, map, out element);
                    copy.Add(element);
                }
                mapped = copy;
                return true;
            }
            // Any other reference value, such as an instance of a class marked Serializable, is
            // left at the copy's initial value. Unity's Instantiate copies such serializable class
            // fields by value instead.
            return false;
        }
    }
}
