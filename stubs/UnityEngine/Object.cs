// Stand-in for Unity's engine, not Unity's code: the objects, components and transforms the scripts use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool Gone => false;

        // A destroyed object equals null, as in Unity.
        public static implicit operator bool(Object o) => o is not null && !o.Gone;
        public static bool operator ==(Object a, Object b) => !a && !b || ReferenceEquals(a, b) && a;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Casts the original to GameObject, so passing a component throws here; Unity's
        /// Instantiate also clones a component, along with its GameObject, and returns the copied
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)(Object)Host.Copy((GameObject)(Object)original, position, rotation);

        /// <summary>
        /// Anything but a GameObject is ignored here, unlike Unity, where destroying a component
        /// removes it from its GameObject.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj is GameObject go) Host.Doom(go, t);
        }

        /// <summary>
        /// A component passed here throws on the cast; Unity accepts one and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dead, kept;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.roots.Add(this);
        }

        internal override bool Gone => dead;
        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && activeInHierarchy && Host.InScene(this)) Host.Wake(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T found) return found;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Host.Live().Find(g => g.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live().Find(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().FindAll(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag => owner.tag;
        public override string name { get => owner.name; set => owner.name = value; }
        internal override bool Gone => owner.dead;
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
    }

    /// <summary>Position, rotation and scale relative to the parent; enumerates its children.</summary>
    public sealed class Transform : Component, IEnumerable
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => up;
            set
            {
                var (p, r, s) = (position, rotation, lossyScale);
                Link(value);
                position = p;
                rotation = r;
                localScale = up is null ? s : Divide(s, up.lossyScale);
            }
        }

        internal void Link(Transform p)
        {
            if (up is null) Host.roots.Remove(owner);
            else up.children.Remove(this);
            up = p;
            if (p is not null) p.children.Add(this);
            else if (!owner.dead) Host.roots.Add(owner);
        }

        internal Vector3 lossyScale => up is null ? localScale : Multiply(up.lossyScale, localScale);

        public Vector3 position
        {
            get => up is null ? localPosition : up.position + up.rotation * Multiply(up.lossyScale, localPosition);
            set => localPosition = up is null ? value : Divide(Quaternion.Inverse(up.rotation) * (value - up.position), up.lossyScale);
        }

        public Quaternion rotation
        {
            get => up is null ? localRotation : up.rotation * localRotation;
            set => localRotation = up is null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        /// <summary>Moves along the object's own rotated axes, not scaled.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
        /// <summary>
        /// Only the z angle is applied here; Unity also rotates by the x and y angles.
        /// </summary>
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.AngleAxis(eulers.z, Vector3.forward);
        public Transform FindChild(string name) => children.Find(c => c.name == name);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        static Vector3 Multiply(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Over(a.x, b.x), Over(a.y, b.y), Over(a.z, b.z));
        static float Over(float a, float b) => b == 0 ? 0 : a / b;
    }
}
