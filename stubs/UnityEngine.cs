// Stand-in for the Unity engine, which is not on these machines: objects, components and their
// messages, as the game's scripts, the example and the tests call them. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of everything in a scene. A destroyed object equals null, as in Unity.</summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies the object, its children and components; references inside the copied tree point at the copies.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = GameObject.Copy(original, null, copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                foreach (FieldInfo field in Fields(component))
                {
                    if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object mapped))
                    {
                        field.SetValue(component, mapped);
                    }
                }
            }
            copy.Activated(true);
            return copy;
        }

        /// <summary>The fields of the component's own classes, below Component.</summary>
        internal static IEnumerable<FieldInfo> Fields(Component component)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object target) => Loop.destroys.Add(target);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.kept = true;

        public static T FindObjectOfType<T>() where T : Component => Loop.Live<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public int layer;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform?.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(type => type != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        /// <summary>Shows or hides the object; Awake and OnEnable, or OnDisable, follow for the part that changes.</summary>
        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                List<GameObject> changed = Tree().Where(g => g.activeInHierarchy).ToList();
                activeSelf = value;
                Activated(value, value ? null : changed);
            }
        }

        internal void Activated(bool value, List<GameObject> changed = null)
        {
            foreach (GameObject g in changed ?? Tree().Where(g => g.activeInHierarchy).ToList())
            {
                foreach (Component component in g.components.ToList())
                {
                    if (value)
                    {
                        Loop.Wake(component);
                    }
                    else
                    {
                        Loop.Sleep(component);
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component; Awake and OnEnable run at once when the object is active, Start before its first Update.</summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                Loop.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default;
        }

        /// <summary>The active object at that path ("Canvas/Nicknames"), matched from its end.</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            return all.FirstOrDefault(g => g.activeInHierarchy && Enumerable.Range(0, names.Length).All(i => g.Up(names.Length - 1 - i)?.name == names[i]));
        }

        private GameObject Up(int steps) => steps == 0 ? this : transform.parent?.gameObject.Up(steps - 1);

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(child => child.gameObject.Tree()).Prepend(this);

        /// <summary>Copies the source's tree without waking it; fields are copied as they are.</summary>
        internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the source's name, without the "(Clone)" that Unity appends to
            // instantiated objects.
            GameObject copy = new GameObject(source.name, source.transform.GetType()) { layer = source.layer, activeSelf = source.activeSelf };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect)
            {
                ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            }
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                foreach (FieldInfo field in Object.Fields(component))
                {
                    // Every instance field, private ones too, is assigned as it stands, so a list
                    // or array field is shared with the source, while Unity copies only serialized
                    // fields and gives the copy its own lists and arrays.
                    field.SetValue(clone, field.GetValue(component));
                }
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awake, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Calls the method of that name, at any access level, on each MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName) => Loop.Send(gameObject, methodName);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>A disabled behaviour gets no Update or FixedUpdate; its coroutines go on.</summary>
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (value != _enabled)
                {
                    _enabled = value;
                    if (gameObject.activeInHierarchy)
                    {
                        if (value)
                        {
                            Loop.Wake(this);
                        }
                        else
                        {
                            Loop.Call(this, "OnDisable");
                        }
                    }
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield; the loop resumes it after a frame or a WaitForSeconds.</summary>
        public void StartCoroutine(IEnumerator routine) => Loop.Run(new Loop.Routine { owner = this, body = routine });
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>World position: the parent's world position plus the local one.</summary>
        public Vector3 position
        {
            // Parent rotation and scale are ignored here, while Unity rotates and scales the local
            // position by the parents' to get the world position.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            // This gives the local rotation, while Unity's eulerAngles is the world rotation,
            // including the parents'.
            get => localRotation.eulerAngles;
            set => localRotation = new Quaternion { eulerAngles = value };
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            // Only the position is kept, while Unity also keeps the world rotation and scale when
            // worldPositionStays is true.
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);

        /// <summary>The descendant at that path, inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(child => child.name == part);
            }
            return found;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>The frame loop of the stand-in: the example and the tests run frames through it.</summary>
    public static class Loop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;
        internal static int frame;
        internal static string sceneToLoad;
        internal static bool building;
        internal static List<Component> waiting = new List<Component>();
        internal static List<MonoBehaviour> starts = new List<MonoBehaviour>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Object> destroys = new List<Object>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Presses a key: Input.GetKeyDown sees it in the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);

        /// <summary>Forgets every object, the time, the input and the saved prefs.</summary>
        public static void Reset()
        {
            GameObject.all.ToList().ForEach(Remove);
            waiting.Clear();
            starts.Clear();
            routines.Clear();
            destroys.Clear();
            keys.Clear();
            touching.Clear();
            EzPrefs.values.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Clear(true);
            Time.time = 0;
            frame = 0;
            quit = false;
            sceneToLoad = null;
            Random.InitState(0);
        }

        /// <summary>One frame: pending Starts, FixedUpdate, bodies, triggers, Update, coroutines, then the end of the frame.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in starts.ToList().Where(b => b.isActiveAndEnabled || b.destroyed))
            {
                starts.Remove(behaviour);
                if (!behaviour.destroyed)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Broadcast("FixedUpdate");
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                body.transform.position += body.velocity * deltaTime;
            }
            Triggers();
            Broadcast("Update");
            foreach (Routine routine in routines.ToList().Where(r => r.frame < frame && Time.time >= r.until - 0.0001f))
            {
                if (routine.owner.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (routines.Contains(routine))
                {
                    Run(routine);
                }
            }
            EndFrame();
        }

        private static void EndFrame()
        {
            destroys.ToList().ForEach(Remove);
            destroys.Clear();
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(Remove);
                building = true;
                SceneManagement.SceneManager.builders[scene]();
                building = false;
                foreach (Component component in waiting.ToList().Where(c => c.gameObject.activeInHierarchy))
                {
                    Wake(component);
                }
                waiting.Clear();
            }
            keys.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Clear(false);
        }

        internal static List<T> Live<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.started))
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, message);
                }
            }
        }

        /// <summary>Sphere colliders that overlap, one at least a trigger: OnTriggerEnter on both sides the first frame, OnTriggerStay after.</summary>
        private static void Triggers()
        {
            List<SphereCollider> colliders = Live<SphereCollider>().Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    // No Rigidbody is needed here, while Unity sends trigger messages only when at
                    // least one of the two objects has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && a.Overlaps(b.transform.position, b.worldRadius))
                    {
                        string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        now.Add((a, b));
                        foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
                        {
                            if (self.isActiveAndEnabled && other.isActiveAndEnabled)
                            {
                                Send(self.gameObject, message, other);
                            }
                        }
                    }
                }
            }
            // A pair that stops overlapping just drops out of the set, and no OnTriggerExit is
            // sent, as Unity would.
            touching = now;
        }

        internal static void Wake(Component component)
        {
            if (building)
            {
                if (!waiting.Contains(component))
                {
                    waiting.Add(component);
                }
                return;
            }
            if (!component.awake)
            {
                component.awake = true;
                Call(component, "Awake");
            }
            if (component is Behaviour behaviour && behaviour.isActiveAndEnabled)
            {
                Call(component, "OnEnable");
                if (component is MonoBehaviour mono && !mono.started && !starts.Contains(mono))
                {
                    starts.Add(mono);
                }
            }
        }

        internal static void Sleep(Component component)
        {
            if (component.awake && component is Behaviour behaviour && behaviour.enabled)
            {
                Call(component, "OnDisable");
            }
            routines.RemoveAll(r => ReferenceEquals(r.owner, component));
        }

        /// <summary>
        /// Objects are marked destroyed and unlinked without any OnDisable or OnDestroy call, while
        /// Unity calls both on an active object that is destroyed.
        /// </summary>
        private static void Remove(Object target)
        {
            if (target is GameObject gameObject)
            {
                foreach (GameObject g in gameObject.Tree().ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    GameObject.all.Remove(g);
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
            }
            else if (target is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        internal static void Run(Routine routine)
        {
            if (!routines.Contains(routine))
            {
                routines.Add(routine);
            }
            routine.frame = frame;
            if (routine.body.MoveNext())
            {
                routine.until = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            }
            else
            {
                routines.Remove(routine);
            }
        }

        internal static void Send(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, message, args);
            }
        }

        /// <summary>Calls a message method at any access level, the most derived first, if the component has one.</summary>
        internal static void Call(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
                }
                methods[(type, message)] = method;
            }
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }
}
