// Stand-in for the Unity engine (not Unity itself): objects, the hierarchy, components and the
// frame loop that calls Awake, Start, Update and coroutines. Nothing renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Engine.Clone(original);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.toDestroy.Add(obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.SceneObjects().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal Scene scene;

        /// <summary>
        /// Any string is accepted here, and FindGameObjectsWithTag returns an empty array for an
        /// unknown tag; Unity throws for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name) : this(name, Engine.target) { }

        internal GameObject(string name, Scene inScene)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, whereas Unity gives a new GameObject
            // a plain Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            scene = inScene;
            scene?.roots.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.Wake(this);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return Engine.Tree(this, true).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is called here, unlike Unity.
            active = value;
            if (value)
            {
                Engine.Wake(this);
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] path = name.Trim('/').Split(new[] { '/' }, 2);
                Transform found = Engine.SceneObjects().Where(g => g.transform.parent == null && g.name == path[0])
                    .Select(g => g.transform.Find(path[1])).FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy);
                return found?.gameObject;
            }
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.Step(c);
            return c;
        }

        internal void Call(string method)
        {
            Engine.Guard(() => Engine.Method(GetType(), method)?.Invoke(this, null));
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>
        /// worldPositionStays is ignored, and position is a plain field not tied to the parent; in
        /// Unity, position is the world position and is kept on reparenting when that argument is
        /// true.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            else
            {
                gameObject.scene?.roots.Remove(gameObject);
            }
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                gameObject.scene = null;
            }
            else
            {
                gameObject.scene = Engine.target;
                Engine.target?.roots.Add(gameObject);
            }
        }

        internal void SetParentRaw(Transform newParent)
        {
            parent = newParent;
            newParent.children.Add(this);
        }

        // Finds a child by name, or by a path of names joined with "/"; inactive children count.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.name == part);
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed value that code can even assign here; in Unity, deltaTime is read-only and
        /// measured each frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The host's side of the engine: plays frames, destroys objects and switches scenes.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static Scene target { get { return SceneManager.building ?? SceneManager.active; } }

        internal static IEnumerable<GameObject> Tree(GameObject root, bool activeOnly)
        {
            if (activeOnly && !root.active)
            {
                yield break;
            }
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject g in Tree(child.gameObject, activeOnly))
                {
                    yield return g;
                }
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return SceneManager.active == null ? Enumerable.Empty<GameObject>() : SceneManager.active.roots.ToList().SelectMany(r => Tree(r, true));
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        static GameObject Root(GameObject g)
        {
            Transform t = g.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t.gameObject;
        }

        // Calls Awake on the active, not yet awoken scripts under g once g lives in a loaded scene.
        internal static void Wake(GameObject g)
        {
            if (SceneManager.active == null || Root(g).scene != SceneManager.active || !g.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in Tree(g, true).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
            }
        }

        /// <summary>
        /// Plays one frame: Start for scripts that have not started, Update for all, then the
        /// coroutines, the destroys asked for, and a scene load asked for.
        /// </summary>
        public static void Frame()
        {
            // Unlike Unity, no FixedUpdate, LateUpdate or OnDestroy is ever called.
            Time.frameCount++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = SceneObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started).ToList())
            {
                if (Runs(b))
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.started && Runs(b))
                {
                    b.Call("Update");
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!Runs(c.owner))
                {
                    coroutines.Remove(c);
                }
                else if (Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime)
                {
                    Step(c);
                }
            }
            foreach (Object o in toDestroy.ToList())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
            SceneManager.Apply();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.gameObject.activeInHierarchy;
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        public static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Application.Log(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace, LogType.Exception);
                return false;
            }
        }

        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            bool more = false;
            if (!Guard(() => more = c.routine.MoveNext()) || !more)
            {
                return;
            }
            c.resumeFrame = Time.frameCount + 1;
            // Any yield other than WaitForSeconds, a yielded Coroutine included, resumes on the
            // next frame; Unity waits for a yielded Coroutine to finish.
            c.resumeTime = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            coroutines.Add(c);
        }

        static void DestroyNow(Object o)
        {
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject g = (GameObject)o;
            if (g.transform.parent != null)
            {
                g.transform.parent.children.Remove(g.transform);
            }
            g.scene?.roots.Remove(g);
            foreach (GameObject d in Tree(g, false))
            {
                d.destroyed = true;
                d.components.ForEach(x => x.destroyed = true);
            }
        }

        internal static void Unload(Scene scene)
        {
            scene.roots.ToList().ForEach(DestroyNow);
            coroutines.Clear();
        }

        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = (original as GameObject) ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map, target);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, Scene scene)
        {
            GameObject copy = new GameObject(source.name, scene) { tag = source.tag, active = source.active };
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            to.position = from.position;
            to.rotation = from.rotation;
            to.anchoredPosition = from.anchoredPosition;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map, null).transform.SetParentRaw(to);
            }
            return copy;
        }

        /// <summary>
        /// All instance fields not marked NonSerialized are copied, private ones too, while
        /// UnityEvent fields keep what the new component's constructor gave; Unity copies only
        /// serialized fields, persistent event listeners included.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        // Objects inside the copied hierarchy are swapped for their copies; lists, arrays and
        // [Serializable] data are copied; other objects and assets are shared.
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    a.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return a;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    l.Add(CopyValue(item, map));
                }
                return l;
            }
            if (!(value is Object) && value.GetType().Assembly != typeof(object).Assembly && Attribute.IsDefined(value.GetType(), typeof(SerializableAttribute)))
            {
                object data = Activator.CreateInstance(value.GetType());
                map[value] = data;
                CopyFields(value, data, map);
                return data;
            }
            // Other objects, such as a Dictionary, end up shared by the original and the copy;
            // Unity does not serialize them, so its copy keeps what the field initializer creates.
            return value;
        }
    }
}
