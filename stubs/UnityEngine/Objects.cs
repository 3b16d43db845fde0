// Stand-in for the Unity engine, not the engine: objects, game objects, components and transforms.
// The messages that they send go through Engine, the host's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original, null, Quaternion.identity);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, position, rotation);

        /// <summary>
        /// Takes effect at the end of the frame; null is passed over.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is not null)
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).keep = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).FirstOrDefault() as T;

        /// <summary>
        /// Components on active objects; the array's element type is type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components on active objects are searched, so asking for typeof(GameObject)
            // gives an empty array in this stub, unlike Unity, which returns the active game
            // objects.
            var found = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            var array = Array.CreateInstance(type, found.Length);
            Array.Copy(found, array, found.Length);
            return (Object[])array;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, keep;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform(this);
            if (!asset)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform { get; }
        public bool activeSelf => active;

        /// <summary>
        /// False for prefabs (assets), destroyed objects and objects under an inactive parent.
        /// </summary>
        public bool activeInHierarchy => active && !asset && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            var tree = Engine.Tree(this);
            var was = tree.Select(g => g.activeInHierarchy).ToArray();
            active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i].activeInHierarchy != was[i])
                {
                    foreach (var c in tree[i].components.ToArray())
                    {
                        c.Activated(!was[i]);
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy)
            {
                c.Activated(true);
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T[] GetComponentsInChildren<T>() => Engine.Tree(this).SelectMany(g => g.components.OfType<T>()).ToArray();
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// The name is matched whole against every active object, so a path with slashes finds
        /// nothing in this stub, unlike Unity, which walks the hierarchy along such a path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        /// <summary>
        /// Calls the method on every script of this object, enabled or not.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
            {
                Engine.Invoke(c, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        internal bool isEnabled => !(this is Behaviour b) || b.enabled;
        internal bool running => !destroyed && isEnabled && gameObject.activeInHierarchy;

        /// <summary>
        /// The object became active (Awake once, then OnEnable) or inactive (OnDisable; coroutines stop).
        /// </summary>
        internal void Activated(bool on)
        {
            if (on)
            {
                if (!awoken)
                {
                    awoken = true;
                    Engine.Invoke(this, "Awake");
                }
                if (isEnabled)
                {
                    Engine.Invoke(this, "OnEnable");
                }
            }
            else
            {
                if (awoken && isEnabled)
                {
                    Engine.Invoke(this, "OnDisable");
                }
                Engine.StopCoroutines(this);
            }
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy)
                {
                    Engine.Invoke(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine up to its first yield at once; the player loop resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        internal Transform(GameObject owner) { gameObject = owner; }

        public Transform parent { get => _parent; set => SetParent(value); }

        /// <summary>
        /// Keeps the world position and rotation.
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            position = p;
            rotation = r;
        }

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;
        /// <summary>
        /// There is no scale here, so the point is only rotated and moved, unlike Unity, which also
        /// applies the transform's scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;

        /// <summary>
        /// Only direct children are matched by their whole name in this stub, unlike Unity, which
        /// also takes a slash-separated path down through the descendants.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public void LookAt(Transform target, Vector3 worldUp) => rotation = Quaternion.LookRotation(target.position - position, worldUp);

        public void Rotate(Vector3 axis, float angle, Space relativeTo) =>
            rotation = relativeTo == Space.World ? Quaternion.AngleAxis(angle, axis) * rotation : rotation * Quaternion.AngleAxis(angle, axis);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class ExecuteInEditMode : Attribute { }

    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    public class ImageEffectAllowedInSceneView : Attribute { }
}
