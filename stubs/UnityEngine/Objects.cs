// Stand-in for Unity's UnityEngine objects: Object, GameObject, Component, MonoBehaviour, Transform and the
// components the game's scripts use. Plain code that keeps Unity's rules (see ../../README.md); no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps Unity's object model in plain lists: each GameObject registers with Host when built,
    /// and a component added to it is woken at once if Host says the object awakens. Destroy,
    /// Instantiate and the scene searches are handed to Host. Collider, Rigidbody, TextMesh and the
    /// clip classes only hold their fields, and AudioSource.Play only logs, where Unity would
    /// simulate, draw or play them.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            (object)a == null || (object)b == null ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static void Destroy(Object obj) => Host.Destroy(obj);
        /// <summary>
        /// Unity clones any Object, but here an original that is not a GameObject, such as a
        /// component, makes the cast throw InvalidCastException.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Host.Instantiate((GameObject)original, position, rotation);
        public static T FindObjectOfType<T>() where T : Component => Host.SceneComponents<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Host.objects.Add(this);
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            if (Host.Awakens(this)) Host.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => !activeInHierarchy ? new T[0] :
            components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (Host.Awakens(this)) Host.WakeAll(this);
        }

        public void SendMessage(string methodName)
        {
            if (components.OfType<MonoBehaviour>().ToList().Count(b => Host.Send(b, methodName)) == 0)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Host.Scene().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.Scene().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Scene().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool awake, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy()
        {
            Component copy = (Component)MemberwiseClone();
            copy.awake = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Host.coroutines.RemoveAll(c => c.Key == this);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        Quaternion localRot = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;

        // A zero quaternion counts as identity.
        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            // Unlike Unity, no scale enters here: a parent with localScale 2 and a child at
            // localPosition (1,0,0) puts the child 1 unit from the parent, not 2, along the
            // parent's rotated x axis.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 eulerAngles => rotation.eulerAngles;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() => Debug.Log("AudioSource.Play " + clip?.name);
    }

    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
    }

    // Plays a clip for its length; enumerating gives the added states.
    public class Animation : Component, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip playing;
        float startTime;
        public AnimationClip clip;

        public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { clip = clip, name = newName });
        public bool Play() => Play(clip);
        public bool Play(string animation) => Play(states.FirstOrDefault(s => s.name == animation)?.clip);

        bool Play(AnimationClip next)
        {
            if (next == null) return false;
            if (!IsPlaying(next.name))
            {
                playing = next;
                startTime = Time.time;
            }
            return true;
        }

        public bool isPlaying => playing != null && Time.time - startTime < playing.length;
        public bool IsPlaying(string name) => isPlaying && playing.name == name;
        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
