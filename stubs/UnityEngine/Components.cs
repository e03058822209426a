// Stand-in for Unity's built-in components and assets: cameras, lights, renderers and materials
// (which only hold their values), animation clips that play and fire their events, audio that plays
// for its clip's length, colliders, the character controller on the ground plane y = 0,
// rigidbodies, raycasts against box colliders, and the immediate-mode GUI (whose drawn texts the
// Engine records).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>The first enabled Camera on an active object tagged "MainCamera".</summary>
        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((pos.x / Screen.width * 2 - 1) * tan * aspect, (pos.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class MovieTexture : Texture
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { name = source.name; foreach (var p in source.properties) properties[p.Key] = p.Value; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string property, Color value) => properties[property] = value;
        public Color GetColor(string property) => properties.TryGetValue(property, out object v) ? (Color)v : Color.white;
        public void SetFloat(string property, float value) => properties[property] = value;
        public float GetFloat(string property) => properties.TryGetValue(property, out object v) ? (float)v : 0;
        public void SetTexture(string property, Texture value) => properties[property] = value;
        public Texture GetTexture(string property) => properties.TryGetValue(property, out object v) ? (Texture)v : null;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] bool instanced;
        public Material sharedMaterial
        {
            get => sharedMaterials.FirstOrDefault();
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        /// <summary>As in Unity, the first read gives this renderer its own copies of its materials.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { instanced = true; sharedMaterial = value; }
        }
        /// <summary>A copy of the array of this renderer's own materials.</summary>
        public Material[] materials
        {
            get { Instance(); return (Material[])sharedMaterials.Clone(); }
            set { instanced = true; sharedMaterials = (Material[])value.Clone(); }
        }
        void Instance()
        {
            if (instanced) return;
            if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() };
            sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
            instanced = true;
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    /// <summary>Default: a clip stops at its end; Loop: it wraps.</summary>
    public enum WrapMode { Default = 0, Loop = 2 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent e) => eventList.Add(e);
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time, speed = 1;
        public int layer;
        public bool enabled;
        public WrapMode wrapMode;
        public float length => clip.length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public void AddClip(AnimationClip c, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = c, wrapMode = c.wrapMode });
            if (clip == null) clip = c;
        }

        public bool isPlaying => states.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        public bool Play() => clip != null && Play(states.FirstOrDefault(s => s.clip == clip)?.name ?? "");
        /// <summary>Plays the state, stopping the others of its layer; a state already playing goes on.</summary>
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) { Debug.LogWarning($"The animation state {name} could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState s in states)
                if (s != state && s.layer == state.layer && s.enabled) { s.enabled = false; s.time = 0; }
            if (!state.enabled) { state.enabled = true; if (state.speed < 0 && state.time <= 0) state.time = state.length; }
            return true;
        }
        /// <summary>The fade is instant here: the same as Play.</summary>
        public void CrossFade(string name, float fadeLength = 0.3f) => Play(name);
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

        internal void Advance(float dt)
        {
            if (!enabled) return;
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.enabled || s.speed == 0 || dt == 0) continue;
                float before = s.time, after = before + dt * s.speed, len = s.length;
                bool forward = s.speed > 0;
                bool ended = forward ? after >= len : after <= 0;
                foreach (AnimationEvent e in s.clip.eventList.ToArray())
                    if (forward ? e.time >= before && (e.time < after || ended && e.time <= len) : e.time <= before && (e.time > after || ended && e.time >= 0))
                        Engine.Fire(gameObject, e);
                if (!ended) { s.time = after; continue; }
                if (s.wrapMode == WrapMode.Loop && len > 0) s.time = forward ? after % len : len + after % len;
                else { s.enabled = false; s.time = 0; }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool mute, loop;
        /// <summary>Stand-in's own record: the clips passed to PlayOneShot, in order.</summary>
        public List<AudioClip> oneShots = new List<AudioClip>();
        public bool isPlaying { get; private set; }
        public void Play() { if (clip == null) return; isPlaying = true; time = 0; }
        public void Stop() { isPlaying = false; time = 0; }
        /// <summary>
        /// In Unity, PlayOneShot plays the clip on top of the source's own sound. In this stub it
        /// only appends the clip to oneShots, so isPlaying and time stay as they were.
        /// </summary>
        public void PlayOneShot(AudioClip c) => oneShots.Add(c);
        /// <summary>
        /// The volumeScale argument is ignored here, whereas Unity scales the one-shot's loudness
        /// by it.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) => oneShots.Add(c);

        /// <summary>Plays in unscaled time; stops at the end of a non-looping clip.</summary>
        internal void Advance(float dt)
        {
            if (!isPlaying || AudioListener.pause) return;
            if (clip == null) { Stop(); return; }
            time += dt * Math.Abs(pitch);
            if (time >= clip.length) { if (loop && clip.length > 0) time %= clip.length; else Stop(); }
        }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
    }

    /// <summary>Moves its object; the ground is the plane y = 0.</summary>
    public class CharacterController : Collider
    {
        public float height = 2;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        float fallSpeed;

        /// <summary>
        /// Only the ground plane y = 0 stops this move, and height is never read. Unity's
        /// controller is blocked by the colliders in its way and returns CollisionFlags; this stub
        /// returns nothing.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            Vector3 before = transform.position, after = before + motion;
            if (after.y < 0) after.y = 0;
            transform.position = after;
            isGrounded = after.y <= 1e-4f;
            velocity = Time.deltaTime > 0 ? (after - before) / Time.deltaTime : Vector3.zero;
        }

        /// <summary>Moves at speed along the ground (its y ignored), with gravity.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            fallSpeed = isGrounded ? 0 : fallSpeed - 9.81f * Time.deltaTime;
            Move(new Vector3(speed.x, fallSpeed, speed.z) * Time.deltaTime);
            return isGrounded;
        }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true, freezeRotation;
        public RigidbodyConstraints constraints;

        /// <summary>A force on a mass of 1 over one physics step of 0.02 s.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * 0.02f;
        }

        internal void Advance(float dt)
        {
            if (isKinematic || constraints == RigidbodyConstraints.FreezeAll) return;
            if (useGravity) velocity.y -= 9.81f * dt;
            Vector3 p = transform.position + velocity * dt;
            if (p.y < 0) { p.y = 0; velocity.y = 0; }
            transform.position = p;
        }
    }

    /// <summary>What the host sends with OnCollisionEnter.</summary>
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>What the host sends with OnControllerColliderHit.</summary>
    public class ControllerColliderHit
    {
        public ControllerColliderHit(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// Here this is always the collider's own transform. In Unity, RaycastHit.transform gives
        /// the transform of the attached rigidbody when there is one.
        /// </summary>
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
            Raycast(new Ray(origin, direction), out _, maxDistance);

        /// <summary>The nearest enabled BoxCollider of an active object along the ray, as a box aligned with the axes.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            // Only BoxColliders are tested. A CharacterController, which Unity's raycasts can hit,
            // is never hit here. The box's rotation and scale are ignored, so every box is treated
            // as aligned with the world axes.
            foreach (BoxCollider box in Engine.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>()))
            {
                if (!box.enabled) continue;
                Vector3 c = box.transform.position + box.center, h = box.size / 2;
                // Because near starts at 0, a box that contains the ray's origin is hit at
                // distance 0 with a zero normal. In Unity, a raycast does not detect a collider
                // that its origin is inside.
                float near = 0, far = best;
                int axis = -1; bool ok = true;
                for (int i = 0; i < 3 && ok; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i], lo = c[i] - h[i], hi = c[i] + h[i];
                    if (Math.Abs(d) < 1e-8f) { ok = o >= lo && o <= hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; axis = i; }
                    far = Math.Min(far, t2);
                    ok = near <= far;
                }
                if (!ok || near > best || (found && near == best)) continue;
                Vector3 normal = Vector3.zero;
                if (axis >= 0) normal[axis] = -Math.Sign(ray.direction[axis]);
                hit = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = box, normal = normal };
                best = near; found = true;
            }
            return found;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Cloth : Component { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = Color.white;
    }

    public class GUIStyle
    {
        /// <summary>A style of the current skin, by name.</summary>
        public static implicit operator GUIStyle(string name) => new GUIStyle();
    }
    public class GUISkin : Object { }
    public class GUILayoutOption { }

    /// <summary>Draws nothing: labels and buttons are recorded in Engine.guiTexts, and Engine.ClickGui presses a button.</summary>
    public static class GUI
    {
        public static bool enabled = true;
        public static GUISkin skin;
        /// <summary>
        /// This returns the value it was given, and Toggle does the same, so a slider or toggle
        /// never changes. Unity's versions return the value the user set.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
        public static bool Toggle(Rect position, bool value, string text) => value;
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) => Engine.guiTexts.Add(text);
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Engine.guiTexts.Add(text);
            return GUI.enabled && Engine.clicks.Remove(text);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks in a straight line to its destination at its speed, facing the way it goes.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasPath;
        public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }
        public bool SetDestination(Vector3 position) { target = position; hasPath = true; return true; }
        public Vector3 velocity { get; private set; }

        internal void Advance(float dt)
        {
            velocity = Vector3.zero;
            if (!hasPath || dt == 0) return;
            Vector3 from = transform.position, to = Vector3.MoveTowards(from, target, speed * dt);
            Vector3 flat = new Vector3(to.x - from.x, 0, to.z - from.z);
            // The agent faces its direction of travel at once, within a single step. Unity's agent
            // turns toward it gradually, limited by its angularSpeed.
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
            transform.position = to;
            velocity = (to - from) / dt;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
