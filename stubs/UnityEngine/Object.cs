// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): not the engine, only what the game's scripts and the start
// call. Engine.cs beside it runs the frame loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Destroys at once: from then on the object compares equal to null.</summary>
        public static void Destroy(Object obj)
        {
            // Unity delays destruction until after the current frame's update loop; here the
            // object compares equal to null as soon as this call returns.
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
            {
                obj.OnDestroy();
            }
        }

        internal virtual void OnDestroy()
        {
            destroyed = true;
        }

        static bool Gone(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Unity's Equals treats a destroyed object as equal to null, as == does; this stub
        /// compares references only.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
        }

        public Transform transform { get; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Awake runs here on the behaviours that this makes active for the first time.</summary>
        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>() where T : Component
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().Where(c => !c.destroyed).ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (component is UI.UIBehaviour && GetComponent<RectTransform>() == null)
            {
                Attach(new RectTransform());
            }
            if (component is MonoBehaviour behaviour)
            {
                Engine.Register(behaviour);
                Engine.Wake(this);
            }
            return component;
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        /// <summary>Calls the named method, private ones too, on each behaviour of an active object.</summary>
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                Engine.Call(behaviour, methodName);
            }
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            foreach (Transform child in transform.children.ToList())
            {
                Destroy(child.gameObject);
            }
            foreach (Component component in components)
            {
                component.destroyed = true;
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    /// <summary>position is the parent's position plus localPosition; rotation is kept as given.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            // Unity keeps the world position when the parent changes; this keeps localPosition, so
            // position moves with the new parent.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        /// <summary>
        /// Unlike Unity, the parent's rotation and scale are not applied here.
        /// </summary>
        public Vector3 position
        {
            get { return ReferenceEquals(parent, null) ? localPosition : parent.position + localPosition; }
            set { localPosition = ReferenceEquals(parent, null) ? value : value - parent.position; }
        }

        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        /// <summary>
        /// Unity's Find also follows slash-separated paths; this matches direct children by name
        /// only.
        /// </summary>
        public Transform Find(string childName)
        {
            return children.FirstOrDefault(c => c.gameObject.name == childName);
        }
    }
}
