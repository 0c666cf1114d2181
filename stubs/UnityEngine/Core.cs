// Stand-in for the Unity engine's object model, which can't be had here: Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform, with only what the project calls. It keeps Unity's rules that the
// game relies on (see EngineHost.cs). Positions add up through parents; rotation and scale do not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned in this stub, and any other Object throws an
            // InvalidCastException. Unity also accepts a component and clones the object that it
            // belongs to.
            return EngineHost.Clone((GameObject)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = EngineHost.Clone((GameObject)original);
            clone.transform.position = position;
            clone.transform.localRotation = rotation;
            return clone;
        }

        public static void Destroy(Object obj)
        {
            // Removal is immediate here and takes only a GameObject. Unity waits until the end of
            // the frame to destroy, and it can also remove a single component from its object.
            EngineHost.Remove((GameObject)obj);
        }

        // The components of type T on the active objects of the scene.
        public static T[] FindObjectsOfType<T>()
        {
            return EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // Deactivating stops the coroutines of the object and its children; activating wakes what never woke.
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was && !activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    behaviour.StopAllCoroutines();
                }
            }
            else if (!was && activeInHierarchy)
            {
                EngineHost.Awake(this);
            }
        }

        internal IEnumerable<MonoBehaviour> Behaviours()
        {
            return components.OfType<MonoBehaviour>()
                .Concat(transform.Cast<Transform>().SelectMany(child => child.gameObject.Behaviours()));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (!EngineHost.loading && activeInHierarchy)
            {
                EngineHost.Awake(this);
            }
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                received |= EngineHost.Call(behaviour, methodName, value);
            }
            if (!received)
            {
                // A missing receiver is only logged in this stub, while Unity reports it as an
                // error.
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<EngineHost.Routine> routines = new List<EngineHost.Routine>();

        /// <summary>
        /// Nothing is returned here, unlike Unity, which returns a Coroutine handle that can later
        /// be passed to StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineHost.Begin(this, routine, null);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine(methodName, null);
        }

        public void StartCoroutine(string methodName, object value)
        {
            EngineHost.Begin(this, (IEnumerator)EngineHost.Invoke(this, EngineHost.Find(GetType(), methodName), value), methodName);
        }

        // Stops only the coroutines that were started by this name.
        public void StopCoroutine(string methodName)
        {
            foreach (EngineHost.Routine routine in routines.Where(r => r.name == methodName).ToList())
            {
                routine.stopped = true;
                routines.Remove(routine);
            }
        }

        public void StopAllCoroutines()
        {
            routines.ForEach(r => r.stopped = true);
            routines.Clear();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    // The parent keeps the local position of a child that it takes.
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
