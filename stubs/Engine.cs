// Stand-in for the Unity engine's object model and player loop (UnityEngine.Object, GameObject,
// Component, MonoBehaviour, Transform, coroutines): messages are called by name, as Unity
// does. Engine is the host's side: it runs one frame and holds the scene, the prefabs and the levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string object_name;

        public virtual string name { get { return object_name; } set { object_name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = (object)a == null || a.destroyed, b_null = (object)b == null || b.destroyed;
            return a_null || b_null ? a_null && b_null : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Engine.Clone(original);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.doomed.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active_self = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active_self; } }
        public bool activeInHierarchy { get { return active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Like Unity's serializer, leaves no public [Serializable] group, List or array null.</summary>
        public Component AddComponent(Type type)
        {
            // Unlike Unity, which calls Awake and OnEnable inside AddComponent on an active
            // object, this stub calls neither here. Awake comes at the next Engine.Frame, level
            // load or Clone.
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || t == typeof(string) || t.IsValueType || t.IsSubclassOf(typeof(Object)))
                    continue;
                if (t.IsArray)
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsDefined(typeof(SerializableAttribute), false))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // Activating an object that has never woken sends it neither Awake nor OnEnable here,
            // because Running needs awoken. Unity calls both at once in that case.
            if (value == active_self) return;
            MonoBehaviour[] was_running = transform.GetComponentsInChildren<MonoBehaviour>().Where(Engine.Running).ToArray();
            active_self = value;
            foreach (MonoBehaviour b in was_running)
                Engine.Send(b, "OnDisable");
            foreach (MonoBehaviour b in transform.GetComponentsInChildren<MonoBehaviour>().Where(Engine.Running).Except(was_running))
                Engine.Send(b, "OnEnable");
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>The object itself first, then its children depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included here. Unity's GetComponentsInChildren<T>() leaves out
            // inactive ones by default.
            List<T> found = new List<T>(gameObject.components.OfType<T>());
            foreach (Transform child in transform.children)
                found.AddRange(child.GetComponentsInChildren<T>());
            return found.ToArray();
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal List<KeyValuePair<IEnumerator, float>> coroutines = new List<KeyValuePair<IEnumerator, float>>();

        /// <summary>Runs to the first yield at once; then after Update each frame, or when a WaitForSeconds is over.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Resume(routine);
        }

        internal void Resume(IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            coroutines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.time + (wait == null ? 0 : wait.seconds)));
        }
    }

    public class Transform : Component
    {
        Transform parent_transform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parent_transform; } }
        public Transform root { get { return parent_transform == null ? this : parent_transform.root; } }

        /// <summary>Keeps the world pose.</summary>
        public void SetParent(Transform new_parent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parent_transform != null) parent_transform.children.Remove(this);
            parent_transform = new_parent;
            if (new_parent != null) new_parent.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public Vector3 position
        {
            // The parent's localScale is ignored, unlike Unity, where world position includes the
            // parent's scale.
            get { return parent_transform == null ? localPosition : parent_transform.position + parent_transform.rotation * localPosition; }
            set { localPosition = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * (value - parent_transform.position); }
        }

        public Quaternion rotation
        {
            get { return parent_transform == null ? localRotation : parent_transform.rotation * localRotation; }
            set { localRotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
    }

    /// <summary>
    /// The host's side of the engine. Frame runs one frame: Awake and Start for what is new, FixedUpdate,
    /// one physics step, Update, coroutines, LateUpdate, then the Destroy calls of the frame.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static List<Object> doomed = new List<Object>();
        internal static int frame;
        static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>Takes a finished object out of the scene and keeps it as a prefab for Resources.Load.</summary>
        public static void AddPrefab(GameObject prefab)
        {
            foreach (Transform t in prefab.transform.GetComponentsInChildren<Transform>())
                objects.Remove(t.gameObject);
            prefabs[prefab.name] = prefab;
        }

        public static void Frame()
        {
            frame++;
            AwakeNew(objects.ToList());
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate and the physics step run exactly once per frame here. Unity runs them
            // zero or more times per frame, depending on elapsed time.
            SendAll("FixedUpdate");
            Physics.Step();
            SendAll("Update");
            foreach (MonoBehaviour b in Behaviours())
            {
                foreach (KeyValuePair<IEnumerator, float> c in b.coroutines.ToList())
                {
                    if (c.Value > Time.time || !Running(b) || !b.coroutines.Remove(c)) continue;
                    Try(() => b.Resume(c.Key));
                }
            }
            SendAll("LateUpdate");
            foreach (Object o in doomed.ToList())
                Kill(o);
            doomed.Clear();
        }

        internal static void AwakeNew(List<GameObject> list)
        {
            foreach (MonoBehaviour b in list.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.awoken || b.destroyed) continue;
                b.awoken = true;
                // Only Awake is sent. Unity follows it with OnEnable for an enabled script, which
                // this stub never does on wake.
                Send(b, "Awake");
            }
        }

        internal static bool Running(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Running).ToList();
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (Running(b) && b.started) Send(b, message);
        }

        /// <summary>Calls the named method if the script has one. An exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + message;
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method != null) Try(() => method.Invoke(target, args));
        }

        static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine(inner.GetType().Name + ": " + inner.Message);
            }
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            Component c = o as Component;
            if (c != null)
            {
                // Only OnDisable is sent. Unity also sends OnDestroy to a destroyed script, and
                // this stub never sends OnDestroy.
                if (c is MonoBehaviour m && Running(m)) Send(m, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject g = (GameObject)o;
            if (g.activeInHierarchy) g.SetActive(false);
            foreach (Transform t in g.transform.GetComponentsInChildren<Transform>())
            {
                objects.Remove(t.gameObject);
                t.gameObject.destroyed = true;
                foreach (Component part in t.gameObject.components)
                    part.destroyed = true;
            }
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }

        /// <summary>Clears the scene, runs the level's builder, then wakes the new scene.</summary>
        internal static void LoadLevel(string name)
        {
            // Objects of the old scene get no OnDisable or OnDestroy here, unlike a Unity scene
            // unload.
            foreach (GameObject g in objects.ToList())
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            objects.Clear();
            levels[name]();
            AwakeNew(objects.ToList());
        }

        /// <summary>
        /// Copies the hierarchy with each component's public fields; fields that pointed inside the
        /// original point at the copies. The copy is woken at once.
        /// </summary>
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (!(pair.Key is Component)) continue;
                foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = f.GetValue(pair.Key);
                    if (value is Object o && copies.TryGetValue(o, out Object mapped)) value = mapped;
                    // References are copied as they stand, so a List, array or [Serializable]
                    // group is shared between the original and the copy. Unity gives the copy its
                    // own serialized data, including private [SerializeField] fields, which this
                    // stub does not copy.
                    f.SetValue(pair.Value, value);
                }
            }
            AwakeNew(copy.transform.GetComponentsInChildren<Transform>().Select(t => t.gameObject).ToList());
            return (T)copies[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active_self = source.active_self;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                copies[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copies).transform.SetParent(copy.transform);
            return copy;
        }
    }
}
