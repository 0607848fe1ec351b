// Stand-in for the Unity engine: the frame (scene loads, Awake, Start, FixedUpdate, trigger contacts,
// Update, coroutines, destruction) and the host's own members, which Unity itself does not have:
// scene builders, resources, assets, user layers, running frames and reading logged errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static string sceneName = "";
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;
        internal static double time, realtime;
        internal static float deltaTime = 0.02f, timeScale = 1;
        internal static int screenWidth = 1920, screenHeight = 1080;
        static int updatePass, fixedPass;

        /// <summary>
        /// Everything logged as an error, exceptions from scripts among them.
        /// </summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>
        /// Raised with the scene's name once it is built and awake.
        /// </summary>
        public static event Action<string> SceneLoaded;

        public static void AddScene(string name, Action build) => scenes[name] = build;
        public static void AddResource(string path, Object asset) => Resources.assets[path] = asset;
        public static void NameLayer(int layer, string name) => LayerMask.names[name] = layer;

        public static void SetScreen(int width, int height)
        {
            screenWidth = width;
            screenHeight = height;
        }

        /// <summary>
        /// Makes a root object an asset such as a prefab: it and what is put under it are never
        /// awakened, updated, found or unloaded. Make it one before adding scripts.
        /// </summary>
        public static GameObject MakeAsset(GameObject root)
        {
            root.asset = true;
            return root;
        }

        /// <summary>
        /// The live objects of the running scene, in the order made.
        /// </summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.IsAsset).ToList();

        /// <summary>
        /// Forgets every object, scene, resource, coroutine and error, and starts time again.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            doomed.Clear();
            scenes.Clear();
            Resources.assets.Clear();
            Physics2D.contacts.Clear();
            Errors.Clear();
            sceneName = "";
            pendingScene = null;
            pendingOperation = null;
            time = realtime = 0;
            timeScale = 1;
            screenWidth = 1920;
            screenHeight = 1080;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02); i > 0; i--) Frame();
        }

        /// <summary>
        /// One frame of 0.02 s: a pending scene load, the destructions asked for between frames,
        /// Start, the fixed step, Update, then the destructions asked for. A coroutine resumes
        /// after the Update or fixed step it waits for.
        /// </summary>
        public static void Frame()
        {
            if (pendingOperation != null && pendingOperation.allowSceneActivation)
            {
                pendingScene = pendingOperation.scene;
                pendingOperation = null;
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
            deltaTime = 0.02f * timeScale;
            time += 0.02 * timeScale;
            realtime += 0.02;

            Sweep();
            StartPending();
            if (timeScale > 0)
            {
                fixedPass++;
                Broadcast("FixedUpdate");
                Physics2D.Step();
                Resume(true);
            }
            updatePass++;
            StartPending();
            Broadcast("Update");
            Resume(false);

            Sweep();
        }

        /// <summary>
        /// The destructions asked for so far go now: at the frame's end, and at the next frame's
        /// beginning for those a touch asked for between frames.
        /// </summary>
        static void Sweep()
        {
            while (doomed.Count > 0)
            {
                Object[] batch = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        static void Load(string name)
        {
            Physics2D.contacts.Clear();
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.IsAsset && g.transform.parent is null) DestroyNow(g);
            }
            sceneName = name;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it");
                return;
            }
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b)) Awake(b);
            }
            SceneLoaded?.Invoke(name);
        }

        /// <summary>
        /// Start for every enabled script on an active object that has not started: at the frame's
        /// beginning, and again before Update for what the fixed step made.
        /// </summary>
        static void StartPending()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.awoken && b.enabled && Live(b))
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
                }
            }
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && !b.gameObject.IsAsset && b.gameObject.activeInHierarchy;

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.enabled && Live(b)) Send(b, message);
            }
        }

        /// <summary>
        /// Calls a message found by name on the script's type or its bases, public or not, and logs
        /// what it throws.
        /// </summary>
        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                }
                messages[(type, message)] = m;
            }
            try
            {
                return m?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !Under(b.transform, g.transform)) continue;
                if (!nowActive) StopCoroutines(b, null);
                else if (!building && !g.IsAsset && b.gameObject.activeInHierarchy) Awake(b);
            }
        }

        static bool Under(Transform t, Transform top) => t == top || (!(t.parent is null) && Under(t.parent, top));

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = b, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, b) && (routine == null || c.routine == routine)) c.done = true;
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield and notes what it waits for; a wait always ends at a
        /// later pass of its phase than the one it began in.
        /// </summary>
        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            c.waitingOn = c.routine.Current;
            c.fixedWait = c.waitingOn is WaitForFixedUpdate;
            c.readyPass = (c.fixedWait ? fixedPass : updatePass) + 1;
            c.until = c.waitingOn is WaitForSeconds w ? time + w.seconds : c.waitingOn is WaitForSecondsRealtime r ? realtime + r.seconds : 0;
        }

        static bool Ready(Coroutine c)
        {
            if (c.fixedWait) return fixedPass >= c.readyPass;
            if (updatePass < c.readyPass) return false;
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return time >= c.until - 1e-6;
                case WaitForSecondsRealtime _: return realtime >= c.until - 1e-6;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void Resume(bool fixedPhase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.fixedWait == fixedPhase && Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !doomed.Contains(obj)) doomed.Add(obj);
        }

        /// <summary>
        /// A game object goes with its children and components; scripts that woke get OnDestroy.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            List<Component> parts = new List<Component>();
            List<GameObject> gone = new List<GameObject>();
            if (obj is GameObject g)
            {
                Collect(g.transform, gone);
                gone.ForEach(o => parts.AddRange(o.components));
            }
            else if (!(obj is Transform))
            {
                parts.Add((Component)obj);
            }
            Physics2D.Leave(parts);
            foreach (Component c in parts)
            {
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
            }
            foreach (Component c in parts)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b, null);
                    behaviours.Remove(b);
                }
            }
            foreach (GameObject o in gone)
            {
                o.destroyed = true;
                objects.Remove(o);
            }
            if (obj is GameObject root) root.transform.parent?.children.Remove(root.transform);
        }

        static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform child in t.children) Collect(child, into);
        }

        /// <summary>
        /// Copies a game object tree: each component is a new one of its type with the public fields
        /// copied, and references into the tree point to their copies. The copy's scripts wake
        /// before this returns.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (!(pair.Key is Component from)) continue;
                Component to = (Component)pair.Value;
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
                to.CopyFrom(from);
            }
            if (!building)
            {
                foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().ToList())
                {
                    if (Live(b)) Awake(b);
                }
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.active = source.active;
            g.layer = source.layer;
            g.tag = source.tag;
            g.transform.SetParent(parent, false);
            g.transform.CopyLocal(source.transform);
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in source.transform.children.ToList()) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        /// <summary>
        /// Objects are remapped into the copy, arrays, lists and serializable classes copied, and
        /// anything else shared.
        /// </summary>
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case string _:
                    return value;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            Type type = value.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            object clone = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                f.SetValue(clone, CopyValue(f.GetValue(value), map));
            }
            return clone;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, fixedWait;
        internal object waitingOn;
        internal int readyPass;
        internal double until;
    }

    /// <summary>
    /// Waits in scaled time, so a pause holds it.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Resumes after the next fixed step's trigger contacts; there is none while time stands still.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;

        /// <summary>
        /// The scene swaps at the frame after this is true.
        /// </summary>
        public bool allowSceneActivation = true;
        public bool isDone => true;
    }

    public static class Time
    {
        /// <summary>
        /// 0.02 × timeScale, fixed for the frame.
        /// </summary>
        public static float deltaTime => Engine.deltaTime;
        public static float time => (float)Engine.time;
        public static float realtimeSinceStartup => (float)Engine.realtime;

        public static float timeScale
        {
            get => Engine.timeScale;
            set => Engine.timeScale = value;
        }
    }

    public static class Screen
    {
        public static int width => Engine.screenWidth;
        public static int height => Engine.screenHeight;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);

        public static void LogError(object message)
        {
            Engine.Errors.Add(message.ToString());
            Console.WriteLine("error: " + message);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>
        /// Leaves out max.
        /// </summary>
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;

        /// <summary>
        /// Keeps max.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (generator.Next(0x1000001) / (float)0x1000000);
    }

    public static class LayerMask
    {
        internal static readonly Dictionary<string, int> names = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5
        };

        public static int NameToLayer(string layerName) => names.TryGetValue(layerName, out int layer) ? layer : -1;

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                if (names.TryGetValue(n, out int layer)) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// What the host registered at the path; missing art and sound are blank placeholders named
        /// after the path; anything else missing is null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!assets.TryGetValue(path, out Object asset) && (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip) || typeof(T) == typeof(Texture)))
            {
                assets[path] = asset = (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = path;
            }
            return asset as T;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        public int width, height;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Loads at the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.pendingOperation = new AsyncOperation { scene = sceneName };

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
