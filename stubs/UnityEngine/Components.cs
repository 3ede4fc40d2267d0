// Stand-in for the Unity engine: the components that the game's scripts use. Physics is plain
// boxes and velocities; sound, animation and sprites are holders that keep what is set on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // gravityScale is only kept: the scripts do their own gravity.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float rotation;
        public float gravityScale = 1;
        public Vector2 position => transform.position;
    }

    // A box of size around its transform.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        public Rigidbody2D attachedRigidbody {
            get {
                for (var t = transform; t != null; t = t.parent) {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal bool Overlaps(Collider2D other) {
            Vector2 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }

        internal bool Touches(Vector2 point, float radius) {
            Vector2 c = transform.position;
            float dx = Math.Max(Math.Abs(point.x - c.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(point.y - c.y) - size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.Live<Collider2D>().FirstOrDefault(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Touches(point, radius));

        public static void IgnoreCollision(Collider2D a, Collider2D b) => Engine.ignored.Add((a, b));
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Bounds bounds;
    }

    // Orthographic: orthographicSize is half the visible height in world units.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        float pixelsPerUnit => Screen.height / (2 * orthographicSize);

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 p) {
            var c = transform.position;
            return new Vector3((p.x - c.x) * pixelsPerUnit + Screen.width / 2f, (p.y - c.y) * pixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) {
            var c = transform.position;
            return new Vector3((p.x - Screen.width / 2f) / pixelsPerUnit + c.x, (p.y - Screen.height / 2f) / pixelsPerUnit + c.y, p.z + c.z);
        }
    }

    public static class Screen
    {
        public static int width = 1600;
        public static int height = 900;
    }

    public class AudioClip : Object { }

    // Plays nothing; keeps whether it was told to play.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    // Keeps the parameters set on it so that they can be read; a trigger stays set. Made on first
    // use, so that a clone does not share its prefab's.
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters;

        public void SetTrigger(string name) => SetBool(name, true);
        public void SetBool(string name, bool value) => (parameters ??= new Dictionary<string, bool>())[name] = value;
        public bool GetBool(string name) => parameters != null && parameters.GetValueOrDefault(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
