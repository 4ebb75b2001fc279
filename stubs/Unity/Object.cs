// Stand-in for the Unity engine (UnityEngine): Object (with Instantiate and Destroy), GameObject,
// Component, Behaviour and the attributes that mark serialized fields and required components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredType;
        public RequireComponent(Type requiredType) { this.requiredType = requiredType; }
    }

    public class Object
    {
        static int lastId;
        [NonSerialized] internal int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
        public override int GetHashCode() { return id; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
        public static void Destroy(Object obj) { Host.Destroy(obj); }
        public static void Destroy(Object obj, float t) { Host.DestroyLater(obj, t); }

        internal virtual Object CopyAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform trans;
        internal bool active = true;
        internal bool wasActive = true;   // activeInHierarchy as last seen by Host.Refresh
        internal bool isAsset;

        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored here, unlike Unity, which rejects a layer outside 0 to 31 with an
        /// error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform)
            {
                trans = new Transform();
                trans.go = this;
                components.Add(trans);
            }
            Host.objects.Add(this);
        }

        public Transform transform { get { return trans; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (trans.parentT == null || trans.parentT.go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.requiredType) == null) AddComponent(r.requiredType);
            }
            // Asking for a plain Transform gives back the existing one in this stub, while Unity
            // refuses to add a second Transform and returns null. A RectTransform request replaces
            // the plain Transform, as in Unity.
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(trans is RectTransform)) ReplaceTransform();
                return trans;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Host.Added(c);
            return c;
        }

        // A RectTransform takes the place of the plain Transform: same parent, children and local values.
        void ReplaceTransform()
        {
            Transform old = trans;
            RectTransform rt = new RectTransform();
            rt.go = this;
            rt.localPos = old.localPos;
            rt.localScl = old.localScl;
            rt.localRot = old.localRot;
            rt.parentT = old.parentT;
            rt.children = old.children;
            foreach (Transform child in rt.children) child.parentT = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            components[components.IndexOf(old)] = rt;
            trans = rt;
            old.destroyed = true;
        }

        /// <summary>
        /// The name is compared whole, so a name containing '/' only matches an object with that
        /// exact name, unlike Unity, which treats such a name as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects)
            {
                if (!go.destroyed && !go.isAsset && go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        // Calls the named method, public or not, on each MonoBehaviour of this (active) object.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                MethodInfo m = Messages.FindMethod(mb.GetType(), methodName, value != null);
                // A script without the method is skipped, and nothing is logged even when no
                // script on the object has it. Unity, with its default
                // SendMessageOptions.RequireReceiver, logs an error when no receiver is found.
                if (m == null) continue;
                Host.Call(mb, m, m.GetParameters().Length == 0 ? new object[0] : new object[] { value });
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.trans; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                EnabledChanged();
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && go.activeInHierarchy; } }
        internal virtual void EnabledChanged() { }
    }

    // Instantiate: copies a GameObject tree with its components and their serialized fields; references
    // into the copied tree are pointed at the copies.
    internal static class Cloner
    {
        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component) source = ((Component)original).go;
            if (ReferenceEquals(source, null))
            {
                Object copy = original.CopyAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            GameObject root = CopyTree(source.trans, null, map, pairs);
            foreach (Component[] pair in pairs) CopyFields(pair[0], pair[1], map);
            root.trans.localPos = place ? position : source.trans.position;
            if (place) root.trans.localRot = rotation;
            root.name = source.name + "(Clone)";
            Host.Refresh(root);
            return map[original];
        }

        static GameObject CopyTree(Transform src, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject sg = src.go;
            GameObject go = new GameObject(sg.name, false);
            go.active = sg.active;
            go.tag = sg.tag;
            go.layer = sg.layer;
            map[sg] = go;
            foreach (Component c in sg.components)
            {
                if (c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                Transform t = n as Transform;
                if (t != null)
                {
                    go.trans = t;
                    t.parentT = parent;
                    if (parent != null) parent.children.Add(t);
                }
                else
                {
                    Host.Track(n);
                }
                map[c] = n;
                pairs.Add(new Component[] { c, n });
            }
            foreach (Transform child in src.children) CopyTree(child, go.trans, map, pairs);
            return go;
        }

        // Engine components copy all their state but [NonSerialized] fields; scripts copy their public
        // and [SerializeField] fields, as the engine's serializer would.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    object value;
                    if (CopyValue(f.GetValue(src), map, engine, out value)) f.SetValue(dst, value);
                }
            }
        }

        static bool CopyValue(object v, Dictionary<Object, Object> map, bool engine, out object result)
        {
            result = v;
            if (v == null) return true;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return true;
            if (v is Delegate) return false;
            // A UnityEvent is replaced by a new, empty instance, so listeners set on the original
            // are not carried to the clone, while Unity's serializer copies an event's persistent
            // listeners into the clone.
            if (v is UnityEventBase)
            {
                result = Activator.CreateInstance(t, true);
                return true;
            }
            Array array = v as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item;
                    copy.SetValue(CopyValue(array.GetValue(i), map, engine, out item) ? item : array.GetValue(i), i);
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object element in (IList)v)
                {
                    object item;
                    copy.Add(CopyValue(element, map, engine, out item) ? item : element);
                }
                result = copy;
                return true;
            }
            IDictionary dict = v as IDictionary;
            if (dict != null)
            {
                if (!engine) return false;
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict)
                {
                    object item;
                    copy[e.Key] = CopyValue(e.Value, map, engine, out item) ? item : e.Value;
                }
                result = copy;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
                    object item;
                    if (CopyValue(f.GetValue(v), map, engine, out item)) f.SetValue(copy, item);
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
