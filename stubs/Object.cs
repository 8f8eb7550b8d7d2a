// Stand-in for the engine's object model (UnityEngine): objects that read as null once destroyed,
// game objects with components and activation, behaviours with their lifecycle, and Instantiate,
// which copies a hierarchy with only its serialized state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored here, so AddComponent adds nothing extra; in Unity, adding
        /// a component that carries this attribute also adds the required component when it is
        /// missing.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) =>
            IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>
        /// Gives the bare name here, while Unity's ToString adds the type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() => name;

        /// <summary>
        /// Destruction happens at once here, so the object reads as null and OnDisable and
        /// OnDestroy run before Destroy returns; Unity defers the actual destruction until after
        /// the current Update loop. Unity also refuses to destroy a Transform, which this stub
        /// removes like any other component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c && !IsNull(c))
            {
                if (c is Behaviour b)
                {
                    b.Disable();
                    b.Call("OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopySerialized(from, (Component)pair.Value, map);
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static void CopySerialized(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabledField = b.enabledField;
            }
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
            && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(CopyValue(item, map));
                    }
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsClass && type != typeof(string) && type.IsSerializable)
            {
                object copy = Activator.CreateInstance(type);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (Serialized(f))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                    }
                }
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Roots.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy =>
            active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivationChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (var c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        /// <summary>
        /// Inactive objects are searched here too, unlike Unity, whose GetComponentInParent skips
        /// inactive objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b)
            {
                Engine.Behaviours.Add(b);
                if (activeInHierarchy)
                {
                    b.AwakeAndEnable();
                }
            }
        }

        /// <summary>
        /// The name is matched only against each object's own name here; Unity also treats a name
        /// containing '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots.ToArray())
            {
                GameObject found = root.FindActive(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        GameObject FindActive(string name)
        {
            if (!activeInHierarchy)
            {
                return null;
            }
            if (this.name == name)
            {
                return this;
            }
            foreach (var child in transform.children)
            {
                GameObject found = child.gameObject.FindActive(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>
        /// Messages reach components even when the object is inactive here, and a missing receiver
        /// is logged as a plain message; Unity sends nothing to inactive objects and logs a missing
        /// receiver as an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b)
                {
                    received |= b.Call(methodName, value);
                }
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, active = false };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components)
            {
                if (!(c is Transform))
                {
                    var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(clone);
                    map[c] = clone;
                }
            }
            foreach (var child in transform.children)
            {
                GameObject childCopy = child.gameObject.CloneTree(map);
                childCopy.active = child.gameObject.active;
                Engine.Roots.Remove(childCopy);
                childCopy.transform.parentField = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                SetActive(false);
            }
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b && b.awoken)
                {
                    b.Call("OnDestroy");
                }
                Engine.Behaviours.Remove(c as Behaviour);
                c.destroyed = true;
            }
            transform.SetParent(null, true);
            Engine.Roots.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken, enableCalled, started;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value)
                {
                    return;
                }
                enabledField = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    if (value) Enable(); else Disable();
                }
            }
        }

        public bool isActiveAndEnabled => enabledField && awoken && !destroyed && gameObject.activeInHierarchy;

        internal void AwakeAndEnable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabledField && gameObject.activeInHierarchy)
            {
                Enable();
            }
        }

        internal void Enable()
        {
            if (!enableCalled)
            {
                enableCalled = true;
                Call("OnEnable");
            }
        }

        internal void Disable()
        {
            if (enableCalled)
            {
                enableCalled = false;
                Call("OnDisable");
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the named method of this behaviour, whatever its visibility; false when there is none.</summary>
        internal bool Call(string methodName, object arg = null)
        {
            MethodInfo m = Method(GetType(), methodName);
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name)] = found;
            return found;
        }
    }

    /// <summary>
    /// Adds nothing here; Unity's MonoBehaviour also offers coroutines, Invoke and related members.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
    }
}
