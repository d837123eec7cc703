// Stand-in for the Unity engine (UnityEngine): game objects, components, behaviours, coroutines and
// the frame loop, with only the members that src/ and example/ call. Nothing is rendered: each thing
// a player would see or hear is printed as a line instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: runs the frames and prints what a player would see or hear.
    /// </summary>
    public static class Engine
    {
        /// <summary>Game time that each frame moves on, in seconds.</summary>
        public const double FrameTime = 0.1;
        public static readonly List<string> Log = new List<string>();
        public static bool HasQuit;
        public static string Scene;

        internal static int frame;
        internal static bool loading;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<CoroutineRun> coroutines = new List<CoroutineRun>();

        public static void Print(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Runs a callback as Unity does: an exception is logged and the run goes on.</summary>
        public static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>One frame: Start for new behaviours, Update for all, then due coroutines.</summary>
        public static void Frame()
        {
            frame++;
            MonoBehaviour[] behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && b.IsRunning))
            {
                b.started = true;
                Run(() => b.Invoke("Start", null));
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started))
            {
                if (b.IsRunning) Run(() => b.Invoke("Update", null));
            }
            foreach (CoroutineRun c in coroutines.ToArray())
            {
                if (!c.done && c.owner.IsRunning && c.Due) Run(c.Step);
            }
            coroutines.RemoveAll(c => c.done || !c.owner.IsRunning);
        }

        /// <summary>Clears every object, the clock, the log and the stored prefs: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) Object.Destroy(o);
            coroutines.Clear();
            Log.Clear();
            frame = 0;
            HasQuit = false;
            Scene = null;
            PlayerPrefs.DeleteAll();
        }

        internal static void Awake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.awoken || b.Destroyed) continue;
                b.awoken = true;
                Run(() => b.Invoke("Awake", null));
            }
            foreach (Transform child in go.transform.children.ToArray()) Awake(child.gameObject);
        }
    }

    internal sealed class CoroutineRun
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        int resumeFrame;
        float resumeAt;
        internal bool done;

        internal CoroutineRun(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Due => Engine.frame >= resumeFrame && Time.time >= resumeAt;

        internal void Step()
        {
            done = true;
            if (!routine.MoveNext()) return;
            done = false;
            resumeFrame = Engine.frame + 1;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool Destroyed => destroyed;

        static bool IsNull(Object o) => o is null || o.Destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override string ToString() => name;

        /// <summary>A shown copy of the object's name and tag at the given place, as a prefab is
        /// instantiated; placeholders carry no other parts.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Only the name, tag, position and rotation are copied, so the clone has no components
            // or children, and it is printed as shown. Unity's Instantiate copies the whole object
            // with its components and children.
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Print("shown: " + copy.name + " at " + position);
            return copy;
        }

        /// <summary>
        /// Removal takes effect at once here, so the object drops out of Find and out of the
        /// frame's behaviours before the call returns. Unity's Destroy waits until after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.parent = null;
                Engine.objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// This marks any object, root or child, and IsKept carries the mark down to its children.
        /// Unity's DontDestroyOnLoad works only on root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        bool activeSelfValue = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy =>
            activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public bool active { get => activeSelf; set => SetActive(value); }

        internal bool IsKept => kept || (transform.parent is not null && transform.parent.gameObject.IsKept);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            // A scene's first state is set while it loads: no change that a player sees.
            if (Engine.loading) return;
            Engine.Print((value ? "shown: " : "hidden: ") + name);
            if (value) Engine.Awake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour && !Engine.loading) Engine.Awake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>Calls the named method, public or private, on each behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                received |= b.Invoke(methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// The name is matched whole, with none of the "/" path lookup that Unity's Find does.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// A tag with no match gives null whether or not the tag is defined. Unity throws
        /// UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool Destroyed => destroyed || gameObject.Destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal bool IsRunning => !Destroyed && gameObject.activeInHierarchy;

        /// <summary>Runs the routine up to its first yield, then on from the frames as it asks.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // This returns nothing, where Unity's StartCoroutine returns a Coroutine.
            CoroutineRun run = new CoroutineRun(this, routine);
            run.Step();
            if (!run.done) Engine.coroutines.Add(run);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            gameObject.SendMessage(methodName, value, options);

        internal bool Invoke(string methodName, object value)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }

    public sealed class Transform : Component
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        // Positions and rotations are kept in world space: the stand-in composes no parent transforms.
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, localScale);

        public Transform parent
        {
            get => parentValue;
            set
            {
                parentValue?.children.Remove(this);
                parentValue = value;
                parentValue?.children.Add(this);
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class HideInInspector : Attribute { }

    public class UnityException : Exception { }
}
