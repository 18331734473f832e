// Stand-in for the Unity player: frame loop, messages, coroutines, destroys, level loads and registered content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the world the way the Unity player does, one frame at a time. A frame advances Time, calls Start on
    /// behaviours that have not started, Update, resumes coroutines, LateUpdate, resumes coroutines waiting for the
    /// end of the frame, then destroys what was destroyed and loads a pending level.
    /// Scenes and prefabs are built by code registered here. A builder makes an object the way a scene loads it:
    /// create it, SetActive(false) (or put it under an inactive parent), add its components and set their fields,
    /// then SetActive(true): Awake runs at that moment, with the fields set, and Start before its first Update in
    /// the next frame.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<string, Object>> Assets = new List<KeyValuePair<string, Object>>();
        internal static readonly Dictionary<string, GameObject> Templates = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Object> Placeholders = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static int frame;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Destroys every object at once and clears the registries, pending loads, Time, Input and Screen.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            foreach (GameObject template in Templates.Values) template.m_Destroyed = true;
            foreach (Object placeholder in Placeholders.Values) placeholder.m_Destroyed = true;
            Objects.Clear();
            Assets.Clear();
            Templates.Clear();
            Placeholders.Clear();
            Prefabs.Clear();
            scenes.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingLoads.Clear();
            frame = 0;
            QuitRequested = false;
            Application.loadedLevelName = "";
            Application.targetFrameRate = -1;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
        }

        /// <summary>
        /// Registers the code that builds a scene for Application.LoadLevel.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Registers the code that builds a prefab: Resources.Load(path) gives a template and Object.Instantiate of
        /// it runs the builder again.
        /// </summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Prefabs[path] = build;
        }

        /// <summary>
        /// Registers an asset that Resources.Load(path) returns (and LoadAll of its folder); an asset with no name
        /// takes the path's last part.
        /// </summary>
        public static void RegisterAsset(string path, Object asset)
        {
            if (string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
            Assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        /// <summary>
        /// Loads a scene at once, as at the end of a frame, without running a frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            Application.LoadLevel(name);
            EndFrame();
        }

        /// <summary>
        /// Runs one frame of the given length in seconds.
        /// </summary>
        public static void Frame(float step = 1f / 60)
        {
            frame++;
            Time.Advance(step);
            MonoBehaviour[] current = behaviours.ToArray();
            foreach (MonoBehaviour b in current)
            {
                if (b.m_Started || !IsRunning(b)) continue;
                b.m_Started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in current)
            {
                if (b.m_Started && IsRunning(b)) Send(b, "Update");
            }
            RunCoroutines(false);
            foreach (MonoBehaviour b in current)
            {
                if (b.m_Started && IsRunning(b)) Send(b, "LateUpdate");
            }
            RunCoroutines(true);
            EndFrame();
            Input.EndFrame();
        }

        /// <summary>
        /// Runs frames for the given time.
        /// </summary>
        public static void Run(float seconds, float step = 1f / 60)
        {
            int frames = (int)Math.Ceiling(seconds / step - 0.001);
            for (int i = 0; i < frames; i++) Frame(step);
        }

        /// <summary>
        /// Runs frames until done() is true (checked before each frame) or maxSeconds have passed; returns done().
        /// </summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds, float step = 1f / 60)
        {
            int frames = (int)Math.Ceiling(maxSeconds / step - 0.001);
            for (int i = 0; i < frames; i++)
            {
                if (done()) return true;
                Frame(step);
            }
            return done();
        }

        static bool IsRunning(MonoBehaviour b)
        {
            return !b.m_Destroyed && b.m_Awakened && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Send(MonoBehaviour b, string message)
        {
            MethodInfo method = FindMessage(b.GetType(), message);
            if (method == null) return;
            try
            {
                object result = method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            Dictionary<string, MethodInfo> cache;
            if (!messages.TryGetValue(type, out cache)) messages[type] = cache = new Dictionary<string, MethodInfo>();
            MethodInfo method;
            if (!cache.TryGetValue(message, out method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
                }
                cache[message] = method;
            }
            return method;
        }

        internal static void ComponentAdded(Component c)
        {
            var b = c as MonoBehaviour;
            if ((object)b == null) return;
            behaviours.Add(b);
            if (b.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.m_Awakened)
            {
                b.m_Awakened = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        /// <summary>
        /// Called when the object's activeInHierarchy has just changed: wakes or disables its behaviours and its
        /// children's.
        /// </summary>
        internal static void ActiveChanged(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_Components.ToArray())
            {
                var b = c as MonoBehaviour;
                if ((object)b == null || b.m_Destroyed || go.activeInHierarchy != active) continue;
                if (active) Wake(b);
                else if (b.m_Awakened && b.enabled) Send(b, "OnDisable");
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy == active) ActiveChanged(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            var b = behaviour as MonoBehaviour;
            if ((object)b == null || !b.m_Awakened || b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            Send(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.m_Done = true;
                return;
            }
            c.m_EndOfFrame = c.m_Routine.Current is WaitForEndOfFrame;
            c.m_ResumeFrame = frame + 1;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.m_Done || c.m_EndOfFrame != endOfFrame || (!endOfFrame && c.m_ResumeFrame > frame)) continue;
                if (c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy) c.m_Done = true;
                else Step(c);
            }
            coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
        }

        internal static void QueueLoad(string name, bool additive)
        {
            // As in Unity, a scene name matches whatever its case; the level then goes by its registered name.
            string registered = scenes.Keys.FirstOrDefault(key => scenes.Comparer.Equals(key, name));
            if (registered == null)
            {
                Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoads.Add(new KeyValuePair<string, bool>(registered, additive));
        }

        internal static bool LoadPending
        {
            get { return pendingLoads.Count > 0; }
        }

        /// <summary>
        /// The end of a frame: destroys, then pending level loads in order (with what they destroy in turn).
        /// </summary>
        static void EndFrame()
        {
            while (true)
            {
                while (pendingDestroys.Count > 0)
                {
                    Object[] batch = pendingDestroys.ToArray();
                    pendingDestroys.Clear();
                    foreach (Object obj in batch) DestroyNow(obj);
                }
                Objects.RemoveAll(go => go.m_Destroyed);
                behaviours.RemoveAll(b => b.m_Destroyed);
                if (pendingLoads.Count == 0) break;
                KeyValuePair<string, bool> load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                Load(load.Key, load.Value);
            }
        }

        static void Load(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in Objects.ToArray())
                {
                    if ((object)go.transform.parent == null && !go.m_KeepOnLoad) DestroyObject(go, false);
                }
                Objects.RemoveAll(go => go.m_Destroyed);
                behaviours.RemoveAll(b => b.m_Destroyed);
                Application.loadedLevelName = name;
            }
            Action build;
            if (!scenes.TryGetValue(name, out build)) return;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if ((object)go != null)
            {
                DestroyObject(go, true);
            }
            else if ((object)c != null)
            {
                if (c is Transform) return;
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyObject(GameObject go, bool detach)
        {
            if (go.m_Destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyObject(child.gameObject, false);
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, active);
            go.m_Destroyed = true;
            Transform parent = go.transform.parent;
            if (detach && (object)parent != null) parent.m_Children.Remove(go.transform);
        }

        static void DestroyComponent(Component c, bool active)
        {
            var b = c as MonoBehaviour;
            if ((object)b != null && b.m_Awakened && !b.m_Destroyed)
            {
                if (active && b.enabled) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        internal static GameObject BuildPrefab(string path)
        {
            GameObject go = Prefabs[path]();
            if (!go.activeSelf) go.SetActive(true);
            go.name += "(Clone)";
            return go;
        }
    }
}
