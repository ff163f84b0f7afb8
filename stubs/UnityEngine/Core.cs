// Stand-in for the Unity engine: objects, components, the transform hierarchy and the host's
// frame loop. Not Unity itself; only the members that the game's scripts, example/ and tests/ call.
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

        // Copies the whole hierarchy and its components; references into the copy point at the copies.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            foreach (Object o in copies.Values)
            {
                for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(o) is Object value && copies.TryGetValue(value, out Object mapped))
                            f.SetValue(o, mapped);
                    }
                }
            }
            copy.transform.SetParent(parent, false);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                    behaviour.started = false;
                copy.components.Add(clone);
                copies[c] = clone;
            }
            foreach (Transform child in original.transform)
                Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            return copy;
        }

        // As in Unity, the object goes at the end of the frame.
        public static void Destroy(GameObject obj)
        {
            // Here only GameObjects can be destroyed, and always at the end of the frame. Unity's
            // Destroy also takes components and an optional delay.
            Host.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Here only the flag changes; Unity would also call OnEnable or OnDisable on the
            // object's behaviours.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    // Holds local values; position and rotation are world values made from the parent's.
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            // World position here leaves out the parents' scale, whereas Unity's applies it.
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public int childCount { get { return children.Count; } }

        // Throws when index is out of range, as Unity does.
        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        // Turns about the object's own axes, in degrees.
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers.x, eulers.y, eulers.z);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = (worldPosition - position).normalized;
            float toDegrees = 180f / MathF.PI;
            rotation = Quaternion.Euler(-MathF.Asin(d.y) * toDegrees, MathF.Atan2(d.x, d.z) * toDegrees, 0);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    // The host's side: the scenes it registered, the objects of the current one and the frame loop.
    public static class Host
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static string Scene;
        internal static string pendingScene;
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        // One frame: Start for new behaviours, FixedUpdate, a physics step, Update, then the end of frame.
        public static void Frame()
        {
            List<MonoBehaviour> behaviours = All<MonoBehaviour>(false);
            foreach (MonoBehaviour b in behaviours)
            {
                // Start is the only setup message sent here; Unity would call Awake and OnEnable
                // first.
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame on its fixed step.
            foreach (MonoBehaviour b in behaviours.Where(b => b.started))
                Send(b, "FixedUpdate");
            Physics.Step();
            foreach (MonoBehaviour b in behaviours.Where(b => b.started))
                Send(b, "Update");
            Time.time += Time.deltaTime;
            Input.EndFrame();
            Flush();
        }

        // Takes out destroyed objects and changes the scene, as Unity does at the end of a frame.
        public static void Flush()
        {
            foreach (GameObject o in destroyed)
            {
                o.transform.SetParent(null);
                Remove(o);
            }
            destroyed.Clear();
            if (pendingScene == null)
                return;
            foreach (GameObject o in Objects.ToArray())
                Remove(o);
            Scene = pendingScene;
            pendingScene = null;
            Scenes[Scene]();
        }

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            Objects.Remove(o);
            foreach (Transform child in o.transform)
                Remove(child.gameObject);
        }

        internal static List<T> All<T>(bool activeOnly = true)
        {
            return Objects.Where(o => !activeOnly || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        // Calls a message by name, private or not, on a behaviour of an active object.
        internal static void Send(Component c, string message, object argument = null)
        {
            if (!(c is MonoBehaviour) || !c.gameObject.activeInHierarchy)
                return;
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                try
                {
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { argument });
                }
                catch (TargetInvocationException e)
                {
                    // Unity logs a script's exception and goes on with the frame.
                    Console.Error.WriteLine(e.InnerException);
                }
            }
        }
    }
}
