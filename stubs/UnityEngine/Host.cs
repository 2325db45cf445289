// Host side of the Unity engine stand-in (not a Unity API): the frame loop with its messages and coroutines,
// scene loading through the host's scene builder, object lifetime, and the input that the host presses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Builds the named scene's objects; Application.LoadLevel calls it at the end of the frame.</summary>
        public static Action<string> sceneBuilder;
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static string pendingScene;
        static bool loading;

        /// <summary>A key (a KeyCode's name) or button that is down in the next frame.</summary>
        public static void Press(string keyOrButton) => pressed.Add(keyOrButton);
        public static void Hold(string axis, float value) => axes[axis] = value;

        /// <summary>An asset such as a prefab: outside the scene, no messages, kept across scene loads.</summary>
        public static GameObject Asset(string name) => new GameObject(name) { asset = true };

        /// <summary>Every scene object, active or not.</summary>
        public static List<GameObject> SceneObjects => objects.Where(InScene).ToList();

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            pressed.Clear();
            axes.Clear();
            pendingScene = null;
            quit = false;
            Time.time = 0;
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        public static void Load(string scene)
        {
            pendingScene = null;
            foreach (GameObject root in SceneObjects.Where(g => g.transform.parent == null)) Destroy(root);
            loading = true;
            try
            {
                sceneBuilder(scene);
            }
            finally
            {
                loading = false;
            }
            foreach (MonoBehaviour behaviour in SceneComponents<MonoBehaviour>()) Wake(behaviour);
        }

        public static void Frame()
        {
            // Every frame lasts a fixed 0.02 seconds scaled by Time.timeScale. In Unity, deltaTime
            // is the measured length of the last frame.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = SceneComponents<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Active(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.started && Active(behaviour)) Send(behaviour, "Update");
            coroutines.RemoveAll(c => !Active(c.Key));
            foreach (var routine in coroutines.ToList())
                if (coroutines.Contains(routine)) Step(routine);
            pressed.Clear();
            if (pendingScene != null) Load(pendingScene);
        }

        static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);
        static bool InScene(GameObject g) => !g.destroyed && !Root(g).asset;
        static bool Active(Component c) => !c.destroyed && InScene(c.gameObject) && c.gameObject.activeInHierarchy;
        internal static List<GameObject> Scene() => objects.Where(g => InScene(g) && g.activeInHierarchy).ToList();
        internal static IEnumerable<T> SceneComponents<T>() => Scene().SelectMany(g => g.components.OfType<T>());
        internal static bool Awakens(GameObject g) => !loading && InScene(g) && g.activeInHierarchy;

        internal static void Wake(Component component)
        {
            if (component is MonoBehaviour behaviour && !behaviour.awake)
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
            }
        }

        internal static void WakeAll(GameObject g)
        {
            foreach (Component component in g.components.ToList()) Wake(component);
            foreach (Transform child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) WakeAll(child.gameObject);
        }

        /// <summary>Calls a message by name, private ones and those of base classes too; false when there is none.</summary>
        internal static bool Send(Component component, string message)
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                // Only methods without parameters match, so a message whose method takes an
                // argument is never called. Unity also calls message methods that take one
                // argument.
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                try
                {
                    method.Invoke(component, null);
                }
                catch (TargetInvocationException e)
                {
                    Report(e.InnerException);
                }
                return true;
            }
            return false;
        }

        static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var entry = new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine);
            coroutines.Add(entry);
            Step(entry);
        }

        // Runs a coroutine to its next yield; what it yields (null, a WWW, a request) is done by the next frame.
        static void Step(KeyValuePair<MonoBehaviour, IEnumerator> entry)
        {
            bool more = false;
            try
            {
                // What the routine yielded is never looked at, so a WaitForSeconds or any other
                // wait just moves on next frame. In Unity, the routine waits until the yielded
                // wait is over.
                more = entry.Value.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
            }
            if (!more) coroutines.RemoveAll(c => c.Value == entry.Value);
        }

        /// <summary>
        /// Destroy takes effect at once: the object is marked, its children go first and it leaves
        /// the object list straight away. Unity's Object.Destroy waits until the end of the current
        /// frame.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                if (g.destroyed) return;
                foreach (Transform child in g.transform.children.ToList()) Destroy(child.gameObject);
                foreach (Component component in g.components) End(component);
                g.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (obj is Component component)
            {
                End(component);
                component.gameObject.components.Remove(component);
            }
        }

        static void End(Component component)
        {
            if (component.awake) Send(component, "OnDestroy");
            component.destroyed = true;
        }

        /// <summary>Clones an object with its children and components; references into its own hierarchy point at the clone's parts.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Clone(original, null, map);
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object copy))
                            field.SetValue(component, copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (Awakens(clone)) WakeAll(clone);
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
                map[component] = clone.Attach(component.Copy());
            foreach (Transform child in original.transform.children) Clone(child.gameObject, clone.transform, map);
            return clone;
        }
    }
}
