// Plain stand-in for the Unity engine (namespace UnityEngine): GameObject, with its components,
// activation, lookups by name and tag, and SendMessage. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] bool active = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] Transform ownTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, "Untagged", 0, true)
        {
        }

        internal GameObject(string name, string tag, int layer, bool active)
        {
            this.name = name;
            this.tag = tag;
            this.layer = layer;
            this.active = active;
            ownTransform = new Transform();
            Attach(ownTransform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            return AddComponent(Engine.FindType(className));
        }

        Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Engine.Refresh(this);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            return GetComponent(Engine.FindType(type));
        }

        internal Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        /// <summary>
        /// Calls the method on every enabled behaviour of this object, if the object is active.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // Disabled behaviours get nothing here, unlike Unity, which still calls them. A
            // message that no method handles passes silently instead of logging an error.
            Engine.Send(this, methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Send(this, methodName, value);
        }

        public static GameObject Find(string name)
        {
            // Compares the whole name only, whereas Unity also reads a name containing '/' as a
            // path through the hierarchy.
            return Engine.SceneObjects().FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined just gives null here, unlike Unity, which throws.
            return Engine.SceneObjects().FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }
}
