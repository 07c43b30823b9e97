// Stand-in for the Unity engine's object model and player loop (Unity can't be had here): objects
// and components, the messages Unity sends to scripts, one fixed 0.02 s step a frame, Invoke,
// coroutines and scene loading by level index. Only what the scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool mDestroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.mDestroyed;

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// Equals compares references only, so a destroyed object does not Equals null here, unlike
        /// Unity, whose Equals treats a destroyed object like null just as == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Clones the object with its components and children; references inside the clone point
        /// at the cloned parts.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (Object o in map.Values)
            {
                for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(o) is Object v && map.TryGetValue(v, out Object n)) f.SetValue(o, n);
                    }
                }
                if (o is Transform tr) tr.mChildren = tr.mChildren.Select(c => (Transform)map[c]).ToList();
                if (o is Animator a) a.mBools = new Dictionary<string, bool>(a.mBools);
            }
            Player.Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.MemberwiseClone();
            copy.mComponents = new List<Component>();
            copy.mKept = false;
            if (map.Count == 0) copy.name += "(Clone)";
            map[original] = copy;
            Player.sObjects.Add(copy);
            foreach (Component c in original.mComponents)
            {
                // MemberwiseClone copies every field, private and unserialized ones too, and a
                // script's lists and arrays stay shared with the original, whereas Unity's
                // Instantiate copies only serialized fields.
                var cc = (Component)c.MemberwiseClone();
                map[c] = cc;
                copy.mComponents.Add(cc);
                if (cc is MonoBehaviour b)
                {
                    b.mAwoken = b.mEnabled = b.mStarted = false;
                    Player.sBehaviours.Add(b);
                }
            }
            foreach (Transform child in original.transform.mChildren) CopyTree(child.gameObject, map);
            return copy;
        }

        /// <summary>
        /// Keeps the object, with its children, through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).mKept = true;

        public static T FindObjectOfType<T>() where T : Object => Player.Active<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mKept;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Player.sObjects.Add(this);
        }

        public bool activeSelf => mActive;
        public bool activeInHierarchy => mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            mActive = value;
            // Deactivating only disables the scripts: their coroutines stay listed and keep
            // stepping each frame, unlike Unity, which stops the coroutines of a deactivated
            // GameObject.
            Player.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            if (c is Transform t)
            {
                mComponents.Remove(transform);
                transform = t;
            }
            Player.Refresh(this);
            return c;
        }

        T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            // The name is copied once here, so renaming the GameObject later leaves its
            // components' names as they were, unlike Unity, where a component's name is its
            // GameObject's.
            c.name = name;
            mComponents.Add(c);
            if (c is MonoBehaviour b) Player.sBehaviours.Add(b);
            return c;
        }

        public T GetComponent<T>() => mComponents.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => mComponents.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Finds an active object by name.
        /// </summary>
        public static GameObject Find(string name) => Player.sObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class MonoBehaviour : Component
    {
        internal bool mAwoken, mEnabled, mStarted;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Player.sInvokes.Add(new Player.Call { Owner = this, Method = methodName, Due = Player.Now + time, Rate = repeatRate });
        public void CancelInvoke() => Player.sInvokes.RemoveAll(c => c.Owner == (object)this);
        public void CancelInvoke(string methodName) => Player.sInvokes.RemoveAll(c => c.Owner == (object)this && c.Method == methodName);

        /// <summary>
        /// Runs the routine to its first yield now, then once a frame; a yielded WWW or
        /// AsyncOperation holds it until done.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Only a WWW or AsyncOperation holds the routine; any other yielded value, a nested
            // routine included, lets it resume the next frame, where Unity would wait for the
            // nested routine to finish.
            var r = new Player.Routine { Owner = this, Body = routine };
            Player.sRoutines.Add(r);
            Player.Step(r);
        }

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Player.Send(this, methodName));

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// The host's side of the engine: a builder per level index, and the frames.
    /// </summary>
    public static class Player
    {
        internal class Call { public MonoBehaviour Owner; public string Method; public double Due; public float Rate; }
        internal class Routine { public MonoBehaviour Owner; public IEnumerator Body; public object Wait; public int Frame; }

        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Call> sInvokes = new List<Call>();
        internal static readonly List<Routine> sRoutines = new List<Routine>();
        static readonly Dictionary<int, Action> sScenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
        static int sFrame;
        static bool sBuilding;
        static AsyncOperation sPending;
        static int sPendingLevel;
        internal static int sLoadedLevel;

        internal static double Now => sFrame * (double)Time.deltaTime;

        public static IEnumerable<GameObject> Objects => sObjects;

        public static void AddScene(int level, Action build) => sScenes[level] = build;

        internal static List<T> Active<T>() => sObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents).OfType<T>().ToList();

        internal static AsyncOperation Schedule(int level)
        {
            sPendingLevel = level;
            return sPending = new AsyncOperation();
        }

        /// <summary>
        /// Destroys every object not kept, builds the level, then sends Awake and OnEnable in the
        /// order added and OnLevelWasLoaded to the kept scripts.
        /// </summary>
        public static void Load(int level)
        {
            foreach (GameObject g in sObjects.ToList())
            {
                if (!g.transform.Root.gameObject.mKept) Destroy(g);
            }
            sBuilding = true;
            sScenes[level]();
            sBuilding = false;
            sLoadedLevel = level;
            foreach (MonoBehaviour b in sBehaviours.ToList()) Enable(b, b.gameObject.activeInHierarchy);
            foreach (MonoBehaviour b in sBehaviours.ToList())
            {
                if (b.mEnabled && b.transform.Root.gameObject.mKept) Send(b, "OnLevelWasLoaded", level);
            }
        }

        /// <summary>
        /// Destroys every object, kept ones too, and drops what is pending.
        /// </summary>
        public static void Quit()
        {
            foreach (GameObject g in sObjects.ToList()) Destroy(g);
            sInvokes.Clear();
            sRoutines.Clear();
            sPending = null;
        }

        static void Destroy(GameObject g)
        {
            foreach (MonoBehaviour b in g.mComponents.OfType<MonoBehaviour>().ToList())
            {
                Enable(b, false);
                if (b.mAwoken) Send(b, "OnDestroy");
                b.mDestroyed = true;
                sBehaviours.Remove(b);
                sInvokes.RemoveAll(c => c.Owner == (object)b);
                sRoutines.RemoveAll(r => r.Owner == (object)b);
            }
            g.mComponents.ForEach(c => c.mDestroyed = true);
            g.mDestroyed = true;
            g.mActive = false;
            sObjects.Remove(g);
        }

        internal static void Refresh(GameObject g)
        {
            if (sBuilding) return;
            foreach (MonoBehaviour b in g.mComponents.OfType<MonoBehaviour>().ToList()) Enable(b, g.activeInHierarchy);
            foreach (Transform child in g.transform.mChildren.ToList()) Refresh(child.gameObject);
        }

        static void Enable(MonoBehaviour b, bool on)
        {
            if (b.mDestroyed || b.mEnabled == on) return;
            b.mEnabled = on;
            if (on && !b.mAwoken)
            {
                b.mAwoken = true;
                Send(b, "Awake");
            }
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// Calls the script's method of that name, whatever its access, as Unity sends messages;
        /// an exception is logged and the frame goes on.
        /// </summary>
        internal static object Send(MonoBehaviour b, string method, params object[] args)
        {
            var key = (b.GetType(), method);
            if (!sMethods.TryGetValue(key, out MethodInfo m))
            {
                sMethods[key] = m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                return m?.Invoke(b, args.Take(m.GetParameters().Length).ToArray());
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Step(Routine r)
        {
            r.Frame = sFrame;
            try
            {
                if (r.Body.MoveNext())
                {
                    r.Wait = r.Body.Current;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            sRoutines.Remove(r);
        }

        static void SendAll(string method)
        {
            foreach (MonoBehaviour b in sBehaviours.ToList())
            {
                if (b.mEnabled && b.mStarted) Send(b, method);
            }
        }

        /// <summary>
        /// One frame: Start, FixedUpdate, physics, Update, due Invokes, coroutines, then a pending
        /// scene load.
        /// </summary>
        public static void Frame()
        {
            sFrame++;
            foreach (MonoBehaviour b in sBehaviours.ToList())
            {
                if (!b.mEnabled || b.mStarted) continue;
                b.mStarted = true;
                if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            SendAll("FixedUpdate");
            Physics.Simulate();
            // LateUpdate is never sent in this stub, unlike Unity, which sends it after Update
            // every frame.
            SendAll("Update");
            foreach (Call c in sInvokes.ToList())
            {
                if (c.Due > Now + 1e-4 || !sInvokes.Contains(c)) continue;
                if (c.Rate > 0f) c.Due += c.Rate;
                else sInvokes.Remove(c);
                Send(c.Owner, c.Method);
            }
            foreach (Routine r in sRoutines.ToList())
            {
                if (r.Frame < sFrame && !(r.Wait is WWW w && !w.isDone) && !(r.Wait is AsyncOperation a && !a.isDone)) Step(r);
            }
            Input.EndFrame();
            if (sPending != null)
            {
                AsyncOperation done = sPending;
                sPending = null;
                Load(sPendingLevel);
                done.isDone = true;
            }
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class Transform : Component
    {
        Vector3 mLocalPosition;
        Quaternion mLocalRotation = Quaternion.identity;
        Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            // Parent scale is left out of the world position here, unlike Unity, which scales the
            // local position by the parent's lossy scale.
            get => mParent == null ? mLocalPosition : mParent.position + mParent.rotation * mLocalPosition;
            set => mLocalPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position);
        }

        public Quaternion rotation
        {
            get => mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation;
            set => mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }

        /// <summary>
        /// Setting the parent keeps the world pose; children then move with it.
        /// </summary>
        public Transform parent
        {
            get => mParent;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                mParent?.mChildren.Remove(this);
                mParent = value;
                value?.mChildren.Add(this);
                position = p;
                rotation = r;
            }
        }

        internal Transform Root => mParent == null ? this : mParent.Root;
        public Vector3 forward => rotation * Vector3.forward;
        public void Translate(Vector3 translation) => position += rotation * translation;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain field here: setting it moves nothing, unlike Unity, where anchoredPosition3D and
        /// the transform's position are linked.
        /// </summary>
        public Vector3 anchoredPosition3D;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
