// Stand-in for UnityEngine.Object (engine not available here): ids, names, Unity's null semantics, Destroy, DontDestroyOnLoad, Instantiate (copies a hierarchy with its components and fields) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        private int instanceId = ++nextId;
        private string objectName = string.Empty;
        internal bool destroyed;

        public string name
        {
            get
            {
                if (this is Component c && !(c.go is null))
                {
                    return c.go.name;
                }
                return objectName;
            }
            set
            {
                if (this is Component c && !(c.go is null))
                {
                    c.go.name = value;
                    return;
                }
                objectName = value;
            }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o is null && !(other is null))
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed;
            bool yNull = y is null || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !(exists is null) && !exists.destroyed;
        }

        // Destroyed at the end of the frame (a call from outside a frame: at the end of the next Step).
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy its GameObject instead.");
                return;
            }
            if (!Host.pendingDestroy.Contains(obj))
            {
                Host.pendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// This walks up to the root and keeps it even when target is a child, while Unity only
        /// applies DontDestroyOnLoad to root objects and warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.go : target as GameObject;
            if (go is null)
            {
                return;
            }
            Transform root = go.transform;
            while (!(root.parentT is null))
            {
                root = root.parentT;
            }
            root.go.kept = true;
        }

        public static T FindObjectOfType<T>()
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public static T[] FindObjectsOfType<T>()
        {
            var list = new List<T>();
            foreach (GameObject go in Host.objects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T g)
                {
                    list.Add(g);
                }
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && c is T t)
                    {
                        list.Add(t);
                    }
                }
            }
            return list.ToArray();
        }

        // The copy keeps the original's world position and rotation, with no parent.
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, (src, dst) =>
            {
                dst.position = src.position;
                dst.rotation = src.rotation;
                dst.localScale = src.localScale;
            });
        }

        // The copy is put under parent with the original's local position, rotation and scale.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, (src, dst) => dst.SetParentRaw(parent));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, (src, dst) =>
            {
                dst.position = position;
                dst.rotation = rotation;
            });
        }

        // Copies a GameObject hierarchy (the one of a component) or a single asset; a copied hierarchy is
        // placed, then gets Awake/OnEnable as AddComponent would give them.
        private static Object Clone(Object original, Action<Transform, Transform> place)
        {
            if (original is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original.destroyed)
            {
                throw new MissingReferenceException("The object of type '" + original.GetType().Name + "' has been destroyed but you are still trying to access it.");
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original is Component comp ? comp.go : original as GameObject;
            if (!(srcGo is null))
            {
                GameObject root = CopyTree(srcGo, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map, 0);
                    }
                }
                root.name = srcGo.name + "(Clone)";
                place(srcGo.tf, root.tf);
                root.SyncTree();
                return map[original];
            }
            Object copy;
            if (original is ScriptableObject)
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.objectName = original.objectName + "(Clone)";
                Host.Call(copy, "Awake");
                Host.Call(copy, "OnEnable");
                return copy;
            }
            // This copy is shallow, so reference fields are shared with the original, while
            // Unity's Instantiate makes an independent engine copy of such assets.
            copy = (Object)original.MemberwiseClone();
            copy.instanceId = ++nextId;
            copy.objectName = original.objectName + "(Clone)";
            return copy;
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.active = src.active;
            if (src.transform is RectTransform srcRect)
            {
                go.ReplaceTransform();
                ((RectTransform)go.transform).CopyRect(srcRect);
            }
            Transform from = src.transform;
            Transform to = go.transform;
            to.localPos = from.localPos;
            to.localRot = from.localRot;
            to.localScl = from.localScl;
            map[src] = go;
            map[from] = to;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = go.Attach(c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).isEnabled = b.isEnabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CopyTree(child.go, map);
                childCopy.transform.parentT = to;
                to.children.Add(childCopy.transform);
            }
            return go;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);
        }

        // Every instance field of the script classes (down to the engine bases); delegates are left to the copy.
        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            // Every instance field is copied, including private fields without [SerializeField]
            // and [NonSerialized] fields, while Unity's Instantiate copies only serialized fields
            // and leaves the others at their initial values.
            for (Type t = src.GetType(); t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        // Objects inside the copied hierarchy are remapped, others kept; lists, arrays, dictionaries and
        // [Serializable] classes are copied (as Unity's serializer copies them); other references are shared.
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value is null)
            {
                return null;
            }
            if (value is Object obj)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string || depth > 10)
            {
                return value;
            }
            if (value is UnityEngine.Events.UnityEventBase)
            {
                return Activator.CreateInstance(t, true);
            }
            if (value is Array array)
            {
                if (array.Rank != 1)
                {
                    return array.Clone();
                }
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            // Dictionaries are copied entry by entry here, while Unity's serializer does not
            // serialize dictionary fields, so a copy made by Unity's Instantiate leaves them at
            // their initial values.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    copy[CopyValue(entry.Key, map, depth + 1)] = CopyValue(entry.Value, map, depth + 1);
                }
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate)
                && !(t.Namespace ?? string.Empty).StartsWith("System", StringComparison.Ordinal))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                go.CollectTree(tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.enableSent && !c.destroyed)
                        {
                            c.enableSent = false;
                            Host.Call(c, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awoken && !c.destroyed)
                        {
                            Host.Call(c, "OnDestroy");
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb)
                        {
                            Coroutines.StopAll(mb);
                        }
                    }
                    g.destroyed = true;
                    Host.objects.Remove(g);
                }
                Transform parent = go.transform.parentT;
                if (!(parent is null))
                {
                    parent.children.Remove(go.transform);
                }
                return;
            }
            if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    return;
                }
                if (comp.enableSent)
                {
                    comp.enableSent = false;
                    Host.Call(comp, "OnDisable");
                }
                if (comp.awoken)
                {
                    Host.Call(comp, "OnDestroy");
                }
                comp.destroyed = true;
                comp.go.components.Remove(comp);
                if (comp is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
                return;
            }
            if (obj is ScriptableObject)
            {
                Host.Call(obj, "OnDisable");
                Host.Call(obj, "OnDestroy");
            }
            obj.destroyed = true;
        }
    }
}
