// Stand-in for the Unity engine (UnityEngine): objects, components and the scene's game objects.
// It runs the scripts; it simulates no physics and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Destruction takes effect at once in this stub, unlike Unity, which defers Destroy until
        /// after the current frame's update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                foreach (Transform child in gameObject.transform)
                {
                    Destroy(child.gameObject);
                }
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
                gameObject.transform.parent = null;
                Engine.objects.Remove(gameObject);
            }
            else if (obj is Component)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.persistent = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject gameObject in Engine.objects)
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in gameObject.components)
                {
                    if (type.IsInstanceOfType(component))
                    {
                        return component;
                    }
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            // Setting enabled only stores the flag in this stub; Unity also calls OnEnable or
            // OnDisable when the value changes on an active object.
            set { isEnabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        private bool active = true;

        /// <summary>A new game object joins the scene at once, with its Transform.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public void SetActive(bool value)
        {
            // SetActive only stores the flag in this stub; Unity also sends OnEnable or OnDisable
            // to the object's scripts.
            active = value;
        }

        /// <summary>Adds the component and runs its Awake.</summary>
        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            Engine.SendMessage(component, "Awake");
            return component;
        }

        /// <summary>The first component that is a T, a derived type included.</summary>
        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T)
                {
                    found.Add((T)component);
                }
            }
            return found.ToArray();
        }

        /// <summary>The first active game object of that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in Engine.objects)
            {
                // Only whole names match in this stub; Unity's GameObject.Find also accepts a
                // slash-separated path.
                if (gameObject.name == name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Positions and angles compose with the parent's by addition; the parent's rotation does not turn
    /// its children. Euler angles read back in 0..360, as Unity gives them.
    /// </summary>
    public sealed class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 angles;

        public Vector3 localPosition { get; set; }

        public Vector3 localEulerAngles
        {
            get { return angles.Repeated(); }
            set { angles = value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                // The child keeps its localPosition and angles, so its world pose moves with the
                // new parent, unlike Unity, where assigning parent keeps the world position.
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return parent == null ? localEulerAngles : (parent.eulerAngles + localEulerAngles).Repeated(); }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        /// <summary>A direct child of that name, active or not.</summary>
        public Transform Find(string name)
        {
            foreach (Transform child in children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        public void Rotate(Vector3 eulers)
        {
            angles = localEulerAngles + eulers;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
