// Stand-in for the Unity engine: objects, components and the hierarchy. Renders nothing; holds only
// what the game's scripts call and what the start needs to lay out and read a scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        // Clones the whole hierarchy as a new root; fields that pointed inside the original point at
        // the matching parts of the clone.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = source.CloneInto(map, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in map.Values.OfType<Component>()) {
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType) {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (field.GetValue(component) is Object inner && map.TryGetValue(inner, out var match)) {
                            field.SetValue(component, match);
                        }
                    }
                }
            }
            return (T)map[original];
        }

        // Carried out by the frame step once its time comes, children included.
        public static void Destroy(GameObject obj, float t = 0) {
            float at = Time.time + t;
            Engine.destroyAt[obj] = Engine.destroyAt.TryGetValue(obj, out var asked) ? System.Math.Min(asked, at) : at;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity calls Awake on a new component at once, but this only adds it; the engine's next
        /// Step sends Awake and Start.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// An unknown tag gives null here, whereas Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);

        internal GameObject CloneInto(Dictionary<Object, Object> map, Transform parent) {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (var component in components.Where(c => c is not Transform)) {
                var clone = component.CopyTo(copy);
                map[component] = clone;
            }
            foreach (var child in transform.children) {
                child.gameObject.CloneInto(map, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        // Itself included.
        public T[] GetComponentsInChildren<T>() =>
            gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

        internal Component CopyTo(GameObject owner) {
            // MemberwiseClone copies every field, private and unserialized ones included, and the
            // clone shares arrays and lists with the original. Unity copies only serialized fields
            // and gives the clone its own arrays.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            owner.components.Add(copy);
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs to the first yield at once; the frame step resumes it.
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position {
            // World position is the parent's position plus the local offset, with no parent
            // rotation or scale applied, unlike Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // Keeps the world position, as the engine does.
        public Transform parent {
            get => parentTransform;
            set {
                var keep = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        // A direct child, even an inactive one.
        public Transform Find(string name) => children.Find(c => c.name == name);
    }
}
