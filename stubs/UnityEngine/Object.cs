// A plain stand-in for the Unity engine: objects, components, the transform hierarchy and behaviours.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal static readonly List<Object> doomed = new();

        // Copies the object with its children and components; fields that point inside the original point into the copy.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(original as GameObject ?? (original as Component).gameObject, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object v && map.TryGetValue(v, out var m)) f.SetValue(c, m);
            root.transform.parent = parent;
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var b in map.Values.OfType<MonoBehaviour>()) b.Call("Awake");
            return (T)map[original];
        }

        static GameObject Copy(GameObject o, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name and is active whatever the original's state,
            // unlike Unity's Instantiate, which appends (Clone) to the name and keeps the active
            // state.
            var c = new GameObject(o.name) { tag = o.tag };
            map[o] = c;
            map[o.transform] = c.transform;
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localRotation = o.transform.localRotation;
            c.transform.localScale = o.transform.localScale;
            foreach (var k in o.components.Skip(1))
                c.components.Add((Component)(map[k] = (Component)k.MemberwiseClone()));
            foreach (var t in o.transform.children) Copy(t.gameObject, map).transform.SetParent(c.transform);
            return c;
        }

        public static void Destroy(Object o) => doomed.Add(o);

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;

        public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.live).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c) { c.gameObject.components.Remove(c); return; }
            var g = (GameObject)o;
            GameObject.all.Remove(g);
            g.transform.SetParent(null);
            foreach (var t in g.transform.children.ToList()) Kill(t.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new();
        public string tag;
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        internal bool active = true, kept;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            all.Add(this);
        }

        // An inactive object (a prefab) gets no calls; its copies are active.
        public void SetActive(bool value) => active = value;
        internal bool live => !destroyed && active && (transform.parent?.gameObject.live ?? true);
        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (live) (c as MonoBehaviour)?.Call("Awake");
            return c;
        }

        public void SendMessage(string method, object value = null)
        {
            // Nothing is reported when no behaviour has the method, unlike Unity's default
            // SendMessage, which logs an error when there is no receiver.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        internal bool live => !destroyed && gameObject.live;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition, localScale = new(1, 1, 1);
        internal Quaternion localRotation = Quaternion.identity;

        // Setting the parent keeps the world position and rotation, as in Unity.
        public Transform parent
        {
            get => parentTransform;
            set { var p = position; var r = rotation; SetParent(value); position = p; rotation = r; }
        }

        internal void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        // The parent's scale is not carried into its children's positions.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 up => rotation * Vector3.up;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 v) => position += rotation * v;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        public static void print(object message) => Console.WriteLine(message);
        public void Invoke(string method, float time) => InvokeRepeating(method, time, 0);
        public void InvokeRepeating(string method, float time, float repeatRate) => Engine.invokes.Add((this, method, Time.time + time, repeatRate));
        public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == method);

        // Message methods are found by name, private or public, with or without their one parameter.
        internal void Call(string method, object value = null)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored: unlike Unity, AddComponent does not add the required component.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class HideInInspector : Attribute { }
}
