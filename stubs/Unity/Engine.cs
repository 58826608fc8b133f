// Stand-in for the Unity engine's objects, scene and frame loop, with only the members that the
// game's scripts call. Host is the stand-in's own side: what the Unity player does on a phone
// (building scenes, running frames) is called from there by the start and the tests.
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
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Destruction takes effect at once in this stub, while Unity waits until the end of the
        /// frame. Passing a component here throws a cast exception, where Unity removes just that
        /// component.
        /// </summary>
        public static void Destroy(Object obj) => Host.Destroy((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static Object Instantiate(Object original) => Instantiate(original, null);

        /// <summary>
        /// Copies the object with its children and components; fields that point inside the original
        /// point inside the copy.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            // Anything but a GameObject throws a cast exception in this stub, while Unity's
            // Instantiate also copies a component on its own.
            var copy = Copy((GameObject)original, map);
            copy.name = original.name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var mapped))
                            field.SetValue(component, mapped);
            copy.transform.SetParent(parent);
            Host.Place(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, false) { active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var clone = component.Clone();
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, kept, active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            components.Add(new Transform { gameObject = this });
            if (inScene)
                Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable, and calls
        /// Awake when the object first becomes active.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds the component and, as a scene file would, fills its empty public fields of engine
        /// types with new child objects before its Awake runs.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var fieldType = field.FieldType;
                if (field.GetValue(component) != null || !(fieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(fieldType)))
                    continue;
                var child = new GameObject(field.Name, inScene);
                child.transform.SetParent(transform);
                field.SetValue(component, fieldType == typeof(GameObject) ? child : fieldType == typeof(Transform) ? child.transform : child.AddComponent(fieldType));
            }
            // Awake runs here even when the object is inactive, while Unity waits until the object
            // first becomes active.
            if (inScene)
                Host.Call(component, "Awake");
            return component;
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the routine through at once, waiting for each web request it yields.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Unity resumes a coroutine frame by frame; here it finishes inside this call, and any
            // yielded value other than an AsyncOperation does not wait at all.
            while (routine.MoveNext())
                (routine.Current as AsyncOperation)?.task.Wait();
        }
    }

    public class AsyncOperation
    {
        internal System.Threading.Tasks.Task task;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    /// <summary>
    /// The host's side of the stand-in: scene builders, the frame loop and a fresh start.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string activeScene = "";
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), Action<Component>> methods = new Dictionary<(Type, string), Action<Component>>();

        /// <summary>The live objects of the scene, those kept across scenes included.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Register(string scene, Action build) => builders[scene] = build;

        /// <summary>The last live component of that type in the active part of the scene.</summary>
        public static Component Find(Type type) => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).LastOrDefault(type.IsInstanceOfType);

        public static T Find<T>() where T : Component => (T)Find(typeof(T));

        public static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => a == typeof(Host).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(Host).Assembly.GetName().Name))
            .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
            ?? throw new ArgumentException("no component type " + name);

        /// <summary>Runs Start once for each behaviour that has not started.</summary>
        public static void StartNew()
        {
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        /// <summary>One frame: Start for new behaviours, then FixedUpdate and Update, one fixed step.</summary>
        public static void RunFrame()
        {
            StartNew();
            // Unity may run FixedUpdate zero or several times in a frame, depending on elapsed
            // time; here every frame is exactly one fixed step.
            foreach (var name in new[] { "FixedUpdate", "Update" })
                foreach (var behaviour in Behaviours())
                    if (!behaviour.destroyed)
                        Call(behaviour, name);
            Time.fixedTime += Time.fixedDeltaTime;
        }

        /// <summary>A new start of the game: nothing of the last run is left but PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (var root in objects.Where(o => o.transform.parent == null).ToList())
                Destroy(root);
            activeScene = "";
            Time.fixedTime = 0f;
            Application.quitRequested = false;
            Application.openedURLs.Clear();
            AudioSource.played.Clear();
            Firebase.Messaging.FirebaseMessaging.Reset();
        }

        internal static void Load(string scene)
        {
            foreach (var root in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                Destroy(root);
            activeScene = scene;
            if (builders.TryGetValue(scene, out var build))
                build();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        internal static void Place(GameObject gameObject)
        {
            gameObject.inScene = true;
            objects.Add(gameObject);
            foreach (var child in gameObject.transform.children)
                Place(child.gameObject);
            foreach (var component in gameObject.components)
                Call(component, "Awake");
        }

        internal static void Destroy(GameObject gameObject)
        {
            if (gameObject is null || gameObject.destroyed)
                return;
            gameObject.destroyed = true;
            foreach (var child in gameObject.transform.children.ToList())
                Destroy(child.gameObject);
            gameObject.transform.SetParent(null);
            objects.Remove(gameObject);
            foreach (var component in gameObject.components)
            {
                component.destroyed = true;
                if (gameObject.inScene)
                    Call(component, "OnDestroy");
            }
        }

        internal static void Call(Component component, string name)
        {
            var type = component.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    var info = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (info != null)
                        method = c => ((Action)Delegate.CreateDelegate(typeof(Action), c, info))();
                }
                methods[(type, name)] = method;
            }
            method?.Invoke(component);
        }
    }
}
