// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the frame loop.
// Not Unity's code and no part of it is rebuilt beyond what the game's scripts rely on: Awake when a component
// is added to (or first finds itself on) an active object, Start before its first Update, Update each frame for
// enabled components of active objects, and parent/child transforms in 2D. Engine is the host's handle on it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        public string name { get; set; }

        /// <summary>
        /// Removal happens at once and no OnDestroy is sent, whereas Unity destroys after the
        /// current frame's updates and calls OnDestroy. A destroyed object's children also stay in
        /// the object list here.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Component component = obj as Component;
            if (component != null)
                component.gameObject.components.Remove(component);
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.SetActive(false);
                Engine.objects.Remove(gameObject);
            }
        }

        // There is one scene, so nothing is ever unloaded.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in componentTypes)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Turning an object on sends only Awake, and only to scripts not yet awoken; turning it
        /// off sends nothing. Unity also calls OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.wake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T) return (T)(object)component;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
                if (component is T) found.Add((T)(object)component);
            return found.ToArray();
        }

        // A message to every script on the object, as SendMessage does.
        internal void sendToScripts(string message, object argument)
        {
            foreach (Component component in components.ToArray())
            {
                MonoBehaviour script = component as MonoBehaviour;
                if (script != null) script.send(message, argument);
            }
        }

        internal T GetComponentInParent<T>() where T : Component
        {
            for (Transform trs = transform; trs != null; trs = trs.parent)
            {
                T found = trs.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal virtual void engineUpdate() { }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal bool awoken, started;

        internal override void engineUpdate() { send("Update", null); }

        // Calls the script's method of that name, if it has one, as the engine's messages do.
        internal void send(string method, object argument)
        {
            string key = GetType().FullName + "." + method;
            MethodInfo info;
            if (!methods.TryGetValue(key, out info))
                methods[key] = info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null) return;
            try
            {
                info.Invoke(this, info.GetParameters().Length == 0 ? null : new object[] { argument });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        float localAngle;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        float worldAngle { get { return localAngle + (parentTransform == null ? 0 : parentTransform.worldAngle); } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 up = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(localScale.x * up.x, localScale.y * up.y, localScale.z * up.z);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            // Only the z angle is kept: x and y always read 0 and are dropped when set, unlike
            // Unity's full 3D rotation.
            get { return new Vector3(0, 0, Mathf.Repeat(worldAngle, 360)); }
            set { localAngle = value.z - (parentTransform == null ? 0 : parentTransform.worldAngle); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, worldAngle); }
            set { eulerAngles = value.eulerAngles; }
        }

        /// <summary>
        /// Only eulers.z is applied, whereas Unity rotates about all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers) { localAngle += eulers.z; }

        public Vector3 TransformPoint(Vector3 point)
        {
            double a = localAngle * Mathf.Deg2Rad;
            float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
            float x = point.x * localScale.x, y = point.y * localScale.y;
            Vector3 inParent = new Vector3(x * cos - y * sin + localPosition.x, x * sin + y * cos + localPosition.y, point.z * localScale.z + localPosition.z);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 d = (parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition;
            double a = -localAngle * Mathf.Deg2Rad;
            float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
            return new Vector3(divide(d.x * cos - d.y * sin, localScale.x), divide(d.x * sin + d.y * cos, localScale.y), divide(d.z, localScale.z));
        }

        static float divide(float value, float scale) { return scale == 0 ? 0 : value / scale; }
    }

    public class RectTransform : Transform { }

    // The host's handle on the stand-in engine: what Unity's player loop does between frames.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frame;

        // Forgets every object, as a new process would start.
        public static void Reset()
        {
            objects.Clear();
            Physics2D.contacts.Clear();
            Time.time = 0;
            frame = 0;
        }

        public static IEnumerable<GameObject> allObjects { get { return objects.ToArray(); } }

        // One frame: Start for new scripts, the physics step, then Update.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frame++;
            foreach (GameObject obj in objects.ToArray())
                foreach (Component component in obj.components.ToArray())
                {
                    MonoBehaviour script = component as MonoBehaviour;
                    if (script != null && script.enabled && !script.started && obj.activeInHierarchy)
                    {
                        script.started = true;
                        script.send("Start", null);
                    }
                }
            Physics2D.step();
            foreach (GameObject obj in objects.ToArray())
                foreach (Component component in obj.components.ToArray())
                {
                    Behaviour behaviour = component as Behaviour;
                    MonoBehaviour script = component as MonoBehaviour;
                    if (behaviour != null && behaviour.enabled && obj.activeInHierarchy && (script == null || script.started))
                        behaviour.engineUpdate();
                }
        }

        internal static void wake(GameObject obj)
        {
            if (!obj.activeInHierarchy) return;
            foreach (Component component in obj.components.ToArray())
            {
                MonoBehaviour script = component as MonoBehaviour;
                if (script != null && !script.awoken)
                {
                    script.awoken = true;
                    script.send("Awake", null);
                }
            }
            for (int i = 0; i < obj.transform.childCount; i++)
                wake(obj.transform.GetChild(i).gameObject);
        }
    }
}
