// Stand-in for Unity's engine, not Unity's code: the built-in components and assets the scripts use.
// Nothing is drawn or heard: renderers, animators and audio sources only keep what they are given.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters;
        public void SetTrigger(string name) => SetBool(name, true);
        public void SetBool(string name, bool value) => (parameters ??= new Dictionary<string, bool>())[name] = value;
    }

    public enum ForceMode2D { Force }

    /// <summary>Mass 1; gravity and forces move it in the fixed steps unless it is kinematic.</summary>
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        bool kinematic;
        internal Vector2 velocity, force;

        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; velocity = force = default; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => this.force += force;
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => this.force += force;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 Center => transform.position;
        /// <summary>Two colliders touch only when one has a Rigidbody2D on its object or a parent.</summary>
        internal bool Moves
        {
            get
            {
                for (var t = transform; t is not null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is not null) return true;
                return false;
            }
        }
        internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal Vector2 Half { get { var s = Scale; return new Vector2(size.x * s.x / 2, size.y * s.y / 2); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float Radius => radius * System.Math.Max(Scale.x, Scale.y);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) => gameObject = other;
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    /// <summary>An orthographic camera: a world area orthographicSize high each way, drawn into rect.</summary>
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5;

        public static Camera main => Host.Live().Find(g => g.GetComponent<Camera>() is not null)?.GetComponent<Camera>();

        float Height => 2 * orthographicSize;
        float Width => Height * rect.width * Screen.width / (rect.height * Screen.height);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var viewX = (position.x / Screen.width - rect.x) / rect.width;
            var viewY = (position.y / Screen.height - rect.y) / rect.height;
            var at = transform.position;
            return new Vector3(at.x + (viewX - 0.5f) * Width, at.y + (viewY - 0.5f) * Height, at.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var at = transform.position;
            var viewX = (position.x - at.x) / Width + 0.5f;
            var viewY = (position.y - at.y) / Height + 0.5f;
            return new Vector3((viewX * rect.width + rect.x) * Screen.width, (viewY * rect.height + rect.y) * Screen.height, position.z - at.z);
        }
    }
}
