// Stand-in for the game engine's GameObject: a named scene object with a transform, components
// and an active flag. `new GameObject(name)` puts it into the running scene (see Host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children)
            {
                child.gameObject.SetActiveRecursively(state);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the components named by the type's RequireComponent first; Awake runs at once when
        /// the object is active in the scene.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.type) == null)
                {
                    AddComponent(require.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                behaviour.Awaken();
            }
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject o in Host.objects)
            {
                // The whole name is compared here, so a name containing '/' matches only an object
                // literally named that way. Unity's GameObject.Find instead walks the hierarchy
                // along such a path.
                if (o.name == name && o.activeInHierarchy)
                {
                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the named method, private ones included, on every script of this object that has
        /// it, with no argument or the one given.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                System.Reflection.MethodInfo method = FindMethod(c.GetType(), methodName);
                if (method != null && c is MonoBehaviour behaviour)
                {
                    behaviour.Invoke(method, method.GetParameters().Length == 0 ? null : new object[] { value });
                    received = true;
                }
            }
            if (!received)
            {
                // With no receiver, this stub writes a plain log line and carries on. In Unity,
                // SendMessage requires a receiver by default and reports an error.
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> copies, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.active = active;
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.CopyLocal(transform, parent);
            foreach (Component c in components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component componentCopy = c.CloneFor(copy);
                    copies[c] = componentCopy;
                    copy.components.Add(componentCopy);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(copies, copy.transform);
            }
            return copy;
        }

        internal void AwakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour behaviour)
                {
                    behaviour.Awaken();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.AwakeTree();
            }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
            Host.objects.Remove(this);
        }
    }
}
