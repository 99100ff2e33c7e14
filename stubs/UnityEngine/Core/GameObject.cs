// Stand-in for UnityEngine's GameObject (engine not available here): components, activation with Awake/OnEnable/OnDisable, component lookup by `is T`, tags and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool active = true;
        internal bool kept;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tf = new Transform();
            tf.go = this;
            components.Add(tf);
            Host.objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return tf; } }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity reports an error for a tag that is not
        /// defined in its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored as the layer here, while Unity only accepts layers 0 to 31 and reports
        /// an error for others.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tf; !(t is null); t = t.parentT)
                {
                    if (!t.go.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            SyncTree();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake runs now if the object is active (else at its first activation), then OnEnable.
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(tf is RectTransform))
                {
                    ReplaceTransform();
                }
                return tf;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type needed = req.m_Type0;
                if (needed != null && !needed.IsAbstract && GetComponent(needed) is null)
                {
                    AddComponent(needed);
                }
            }
            Component c = Attach(componentType);
            c.Sync();
            return c;
        }

        // Adds without sending messages; serialized fields get Unity's non-null defaults.
        internal Component Attach(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            Serialization.FillNulls(c, 0);
            components.Add(c);
            return c;
        }

        internal void ReplaceTransform()
        {
            Transform old = tf;
            var rect = new RectTransform();
            rect.go = this;
            rect.localPos = old.localPos;
            rect.localRot = old.localRot;
            rect.localScl = old.localScl;
            rect.parentT = old.parentT;
            if (!(old.parentT is null))
            {
                int index = old.parentT.children.IndexOf(old);
                old.parentT.children[index] = rect;
            }
            foreach (Transform child in old.children)
            {
                child.parentT = rect;
                rect.children.Add(child);
            }
            old.children.Clear();
            old.destroyed = true;
            components[0] = rect;
            tf = rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        // Depth first, this object first; inactive objects only with includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in tf.children)
            {
                child.go.CollectInChildren(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tf; !(t is null); t = t.parentT)
            {
                if (!t.go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in t.go.components)
                {
                    if (!c.destroyed && c is T found)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        // Calls the method on every component of an active object; a parameterless handler is called without the argument.
        public void SendMessage(string methodName, object value = null)
        {
            // If no component has the method, this returns silently, unlike Unity, whose default
            // RequireReceiver option logs an error when nothing receives the message.
            if (destroyed || !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed)
                {
                    Host.SendMessage(c, methodName, value);
                }
            }
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.objects)
            {
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal void CollectTree(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in tf.children)
            {
                child.go.CollectTree(list);
            }
        }

        // Brings every component of this object and its children in line with its active state.
        internal void SyncTree()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (ReferenceEquals(c.go, this))
                {
                    c.Sync();
                }
            }
            if (!activeInHierarchy)
            {
                foreach (Component c in components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                    }
                }
            }
            foreach (Transform child in tf.children.ToArray())
            {
                child.go.SyncTree();
            }
        }
    }
}
