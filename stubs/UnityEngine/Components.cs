// Stand-in for the Unity engine (UnityEngine.dll): Component, Behaviour, MonoBehaviour (lifecycle and
// coroutines) and the built-in components the scripts use (Camera, Renderer, Collider, audio, Animator).
// Not Unity's code; only the members Card Slugger calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's component model. A component takes its GameObject from a thread-static slot
    /// that is set just before it is constructed. MonoBehaviour lifecycle messages such as Awake,
    /// OnEnable and OnDestroy are looked up by reflection, cached per type and name, and called as
    /// the object activates, is enabled or is destroyed. Coroutines are stacks of iterators handed
    /// to Engine, and Ready decides when each may resume.
    /// </summary>
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject nextOwner;
        readonly GameObject mGo;

        public Component() { mGo = nextOwner; nextOwner = null; }

        public GameObject gameObject { get { return mGo; } }
        public Transform transform { get { return (object)mGo == null ? null : mGo.transform; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        // A component's name is its GameObject's name.
        public override string name
        {
            get { return (object)mGo == null ? base.name : mGo.name; }
            set { if ((object)mGo == null) base.name = value; else mGo.name = value; }
        }

        public T GetComponent<T>() { return mGo.GetComponent<T>(); }
        public T[] GetComponents<T>() { return mGo.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return mGo.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGo.GetComponentsInChildren<T>(includeInactive); }

        // Called when the component's object becomes active (or the component is added to an active object) and back.
        internal virtual void Activate() { }
        internal virtual void Deactivate() { }

        internal void Dispose(bool wasActive)
        {
            if (destroyed) return;
            if (wasActive) Deactivate();
            OnDispose();
            destroyed = true;
        }
        internal virtual void OnDispose() { }

        internal override void DestroyNow()
        {
            if (destroyed || (object)mGo == null || this is Transform) return;
            Dispose(mGo.activeInHierarchy);
            mGo.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) EnabledChanged();
            }
        }
        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (!destroyed && enabled && gameObject.activeInHierarchy) Call("OnEnable");
        }

        internal override void Deactivate()
        {
            if (awoken && enabled) Call("OnDisable");
            Engine.StopCoroutines(this, null);
        }

        internal override void EnabledChanged() { if (awoken) Call(enabled ? "OnEnable" : "OnDisable"); }
        internal override void OnDispose() { if (awoken) Call("OnDestroy"); Engine.StopCoroutines(this, null); }

        #region Lifecycle by reflection
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Lookup(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[(type, name)] = found;
            return found;
        }

        internal bool Has(string name) { return Lookup(GetType(), name) != null; }

        internal void Call(string name)
        {
            MethodInfo m = Lookup(GetType(), name);
            if (m == null) return;
            try { m.Invoke(this, null); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
        }
        #endregion

        #region Coroutines
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
        #endregion
    }

    #region Yield instructions
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float waitUntil;
        internal bool done;

        internal bool Ready()
        {
            if (Time.frameCount <= waitFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= waitUntil;
            if (wait is WWW) return ((WWW)wait).isDone;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            return true; // null, a number or anything else: the next frame
        }

        internal void Run()
        {
            while (!done)
            {
                if (stack.Count == 0) { done = true; break; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; break; }
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                wait = y;
                waitFrame = Time.frameCount;
                if (y is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                break;
            }
        }
    }
    #endregion

    #region Built-in components
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        // The enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
                {
                    if (!c.enabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                // Unlike Unity, which gives null when no enabled camera is tagged MainCamera, this
                // stub falls back to the first enabled camera.
                return first;
            }
        }

        // Plain projection: the camera looks down +z without rotation.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            // Unity applies the camera's rotation and projection matrix. Here the rotation is
            // ignored, so the result is right only for a camera facing +z.
            float halfH = orthographic ? orthographicSize : Mathf.Max(d.z, 0.0001f) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(d.x / (2f * halfH * aspect) + 0.5f, d.y / (2f * halfH) + 0.5f, d.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mMaterial;
        public Material material
        {
            get { if (mMaterial == null) mMaterial = new Material(Shader.Find("Diffuse")); return mMaterial; }
            set { mMaterial = value; }
        }
        // A primitive's box: a unit cube (a plane 10 x 10 units) under the object's scale.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                for (Transform t = transform.parent; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
                if (gameObject.name == "Plane") s = new Vector3(s.x * 10f, 0f, s.z * 10f);
                return new Bounds(transform.position, s);
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        float playStart = -1f;

        /// <summary>
        /// Play only records the start time and no sound is heard, unlike Unity. isPlaying then
        /// stays true for the clip's length.
        /// </summary>
        public void Play() { playStart = Time.time; }
        public void Stop() { playStart = -1f; }
        public bool isPlaying
        {
            get { return playStart >= 0f && clip != null && Time.time - playStart < clip.length; }
        }
    }

    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        internal float normalizedTime;
        /// <summary>
        /// This only stores the time and no state jumps or animates, unlike Unity, where the
        /// current state moves to that point.
        /// </summary>
        public void ForceStateNormalizedTime(float time) { normalizedTime = time; }
    }
    #endregion
}
