// Stand-in engine: the stand-in's own host controls (not part of Unity). It holds the world of
// objects and plays Unity's part: frames, Start/Update/OnGUI, coroutines, animation clips and
// their events, audio playback, NavMeshAgents, Rigidbodies, Destroy and level loading.
// Tests and the example drive it with Frame/Run and the Input/Engine controls (see shared DESIGN.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Unscaled seconds of one frame.</summary>
        public static float frameTime = 1f / 60f;
        /// <summary>The texts of the labels and buttons drawn by the last OnGUI pass.</summary>
        public static List<string> guiTexts = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<string> clicks = new List<string>();
        static readonly List<(Object obj, double at)> toDestroy = new List<(Object, double)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static string pendingLevel;
        internal static string sceneName = "";
        internal static double time;
        internal static int frameCount;

        /// <summary>A new empty world.</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); clicks.Clear(); toDestroy.Clear(); scenes.Clear();
            guiTexts = new List<string>();
            frameTime = 1f / 60f; time = 0; frameCount = 0;
            Time.deltaTime = 0; Time.timeScale = 1;
            pendingLevel = null; sceneName = "";
            SceneManager.sceneLoaded = null;
            Input.Reset();
            PlayerPrefs.values.Clear();
            Cursor.lockState = CursorLockMode.None; Cursor.visible = true; Cursor.texture = null;
            GUI.enabled = true; GUI.skin = null;
            AudioListener.pause = false; AudioListener.volume = 1;
            Application.openedURL = null; Application.quitCalled = false; Application.screenshots.Clear();
            Screen.width = 1280; Screen.height = 720; Screen.fullScreen = true;
            QualitySettings.level = 0;
            Random.InitState(0);
        }

        /// <summary>What Application.LoadLevel(name) builds.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>The next GUILayout.Button with that text returns true once.</summary>
        public static void ClickGui(string text) => clicks.Add(text);

        /// <summary>Frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - frameTime * 0.01f; t += frameTime) Frame();
        }

        /// <summary>One frame, in Unity's order.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && Runs(b)) { b.started = true; Call(b, "Start", null); }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runs(b)) Call(b, "Update", null);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (c.lastFrame == frameCount || (c.waitingFor != null && !c.waitingFor.done) || time < c.resumeAt - 1e-6) continue;
                Step(c);
            }
            // Rigidbodies step once a frame by the scaled frame time. Unity steps physics at a
            // fixed timestep and calls FixedUpdate there; this loop never calls FixedUpdate, nor
            // LateUpdate.
            foreach (Component c in Active<Component>())
            {
                if (c is Animation a) a.Advance(Time.deltaTime);
                else if (c is AudioSource s) s.Advance(frameTime);
                else if (c is AI.NavMeshAgent n && n.enabled) n.Advance(Time.deltaTime);
                else if (c is Rigidbody r) r.Advance(Time.deltaTime);
            }
            guiTexts = new List<string>();
            // OnGUI runs once a frame here, whereas Unity calls it several times a frame, once for
            // each layout, repaint and input event.
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runs(b)) Call(b, "OnGUI", null);
            Input.EndFrame();
            foreach (var d in toDestroy.ToArray())
                if (d.at <= time + 1e-6) { toDestroy.Remove(d); DestroyNow(d.obj); }
            if (pendingLevel != null) LoadNow();
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static IEnumerable<T> Active<T>() =>
            objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed).OfType<T>();

        internal static Component Attach(GameObject go, Component c)
        {
            foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(r.type) == null) go.AddComponent(r.type);
            c.owner = go;
            go.components.Add(c);
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                // Awake runs at once here, even when the object is inactive; Unity holds Awake
                // back until the object is first active.
                Call(b, "Awake", null);
                if (b.enabled && go.activeInHierarchy) Call(b, "OnEnable", null);
            }
            return c;
        }

        /// <summary>Calls a script's method by name, whatever its access; one that returns IEnumerator runs as a coroutine.</summary>
        internal static object Call(MonoBehaviour b, string name, object[] args, bool startCoroutine = true)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                methods[key] = found = list.ToArray();
            }
            int count = args?.Length ?? 0;
            MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == count) ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null) return null;
            ParameterInfo[] ps = method.GetParameters();
            object[] callArgs = ps.Length == 0 ? null : ps.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            object result;
            try { result = method.Invoke(b, callArgs); }
            catch (TargetInvocationException e) { Debug.LogError($"{b.GetType().Name}.{name}: {e.InnerException}"); return null; }
            if (startCoroutine && result is IEnumerator routine) StartCoroutine(b, routine, null);
            return result;
        }

        static object Convert(object value, Type type) =>
            value is IConvertible && type.IsPrimitive && value.GetType() != type ? System.Convert.ChangeType(value, type) : value;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = frameCount; c.waitingFor = null; c.resumeAt = 0;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError($"{c.owner.GetType().Name} coroutine: {e}"); more = false; }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.resumeAt = time + w.seconds; break;
                case Coroutine other: c.waitingFor = other; break;
                case IEnumerator nested: c.waitingFor = StartCoroutine(c.owner, nested, null); break;
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && b.enabled)
                {
                    if (!active) coroutines.RemoveAll(r => r.owner == b);
                    Call(b, active ? "OnEnable" : "OnDisable", null);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) toDestroy.Add((obj, time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
                    Call(b, "OnDestroy", null);
                    coroutines.RemoveAll(r => r.owner == b);
                    behaviours.Remove(b);
                }
                if (!(c is Transform)) c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void LoadNow()
        {
            string level = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.keptOnLoad) DestroyNow(go);
            sceneName = level;
            // An unregistered name still clears every object not kept on load, which leaves an
            // empty scene; Unity logs an error instead and keeps the current scene.
            if (scenes.TryGetValue(level, out Action build)) build();
            SceneManager.sceneLoaded?.Invoke(SceneManager.GetActiveScene(), LoadSceneMode.Single);
        }

        /// <summary>A copy of an object and its children, with copies of their components' serialized fields.</summary>
        internal static Object Clone(GameObject original, Component which)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            Object result = copy;
            foreach (Component c in original.components.Where(c => !(c is Transform)).ToArray())
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized) f.SetValue(made, f.GetValue(c));
                // Awake runs for each component as it is attached, before the children are cloned
                // and even if the original is inactive; Unity wakes a clone only once it is whole
                // and active.
                Attach(copy, made);
                if (c == which) result = made;
            }
            foreach (Transform child in original.transform.children.ToArray())
                ((GameObject)Clone(child.gameObject, null)).transform.SetParent(copy.transform);
            if (which is Transform) result = copy.transform;
            copy.SetActive(original.activeSelf);
            return result;
        }

        /// <summary>Calls an animation event's function on the object's scripts, with its int when the function takes one.</summary>
        internal static void Fire(GameObject go, AnimationEvent e)
        {
            // Only the int is passed, converted when the function takes another primitive type.
            // Unity matches the function's parameter by passing the event's float, string or
            // object, or the event itself.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Call(b, e.functionName, new object[] { e.intParameter });
        }
    }
}
