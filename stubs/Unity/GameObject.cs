// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour (headless):
// a component list per object, lookups by assignable type, activation, SendMessage and coroutines.

namespace UnityEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using UnityEngine.EventSystems;

    /// <summary>
    /// Each object keeps its components in a list whose first entry is always its transform, so
    /// transform lookups and the RectTransform swap work on index 0. Objects built as prefab assets
    /// stay out of the scene, and Awake, coroutines and messages go through Host.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _active = true;

        // Built by the prefab loader: an asset, not part of the scene (no Awake, no Update, not
        // found by Find) until it is instantiated.
        internal readonly bool isAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, typeof(Transform))
        {
        }

        internal GameObject(string name, bool asset, Type transformType)
        {
            this.name = name;
            isAsset = asset;
            Attach((Transform)Activator.CreateInstance(transformType, true));
            if (!asset)
            {
                Host.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t._parent)
                {
                    if (!t.gameObject._active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Part of the scene: its root is not a prefab asset.
        internal bool isLive
        {
            get { return !destroyed && !transform.root.gameObject.isAsset; }
        }

        public void SetActive(bool value)
        {
            if (_active == value)
            {
                return;
            }
            _active = value;
            // Turning the object on calls Host.Awaken. Turning it off only clears the flag, with
            // no OnDisable as Unity would send.
            if (value)
            {
                Host.Awaken(this);
            }
        }

        internal void SetActiveFlag(bool value)
        {
            _active = value;
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Runs the constructor; Awake follows at once when the object is active in the scene.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform))
                {
                    SwitchToRectTransform();
                }
                return transform;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            if ((component is UIBehaviour || component is Canvas) && !(transform is RectTransform))
            {
                SwitchToRectTransform();
            }
            Attach(component);
            if (component is MonoBehaviour behaviour && isLive && activeInHierarchy)
            {
                Host.AwakeBehaviour(behaviour);
            }
            return component;
        }

        /// <summary>A UI object's transform is a RectTransform: replace the plain one in place.</summary>
        internal void SwitchToRectTransform()
        {
            var old = transform;
            if (old is RectTransform)
            {
                return;
            }
            var rect = new RectTransform();
            rect._gameObject = this;
            components[0] = rect;
            rect._parent = old._parent;
            if (old._parent != null)
            {
                var siblings = old._parent.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            rect.children.AddRange(old.children);
            foreach (var child in rect.children)
            {
                child._parent = rect;
            }
            rect.localPosition = old.localPosition;
            rect.localScale = old.localScale;
            rect.localEulerAngles = old.localEulerAngles;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>This object and its descendants, depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(transform, includeInactive, list);
            }
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            foreach (var c in t.gameObject.components)
            {
                if (c is T x)
                {
                    list.Add(x);
                }
            }
            foreach (var child in t.children)
            {
                if (includeInactive || child.gameObject._active)
                {
                    Collect(child, includeInactive, list);
                }
            }
        }

        /// <summary>This object and its ancestors (active ones).</summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t._parent)
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                var c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        /// <summary>Calls the named method (one argument, or none) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // No activeness is checked here, while Unity sends no message to an inactive object.
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour))
                {
                    continue;
                }
                for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    MethodInfo method = null;
                    foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var ps = m.GetParameters();
                        if (m.Name == methodName && (ps.Length == 0 || (ps.Length == 1 && (value == null || ps[0].ParameterType.IsInstanceOfType(value)))))
                        {
                            method = m;
                            break;
                        }
                    }
                    if (method != null)
                    {
                        received = true;
                        Host.Invoke(c, method, method.GetParameters().Length == 0 ? null : new[] { value });
                        break;
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>The first active object of the scene with that name (or path "a/b").</summary>
        public static GameObject Find(string name)
        {
            return Host.Find(name);
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return _gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>A disabled behaviour gets no Start, Update, LateUpdate or pointer events.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            // This only stores the flag, whereas Unity calls OnEnable or OnDisable when it
            // changes.
            set { m_Enabled = value; }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !destroyed && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!gameObject.isLive || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            Host.Resume(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.done = true;
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Host.coroutines)
            {
                if (c.owner == this && c.routine == routine)
                {
                    c.done = true;
                }
            }
        }

        /// <summary>Stops coroutines started by method name; this stand-in starts none that way.</summary>
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Host.coroutines)
            {
                if (c.owner == this)
                {
                    c.done = true;
                }
            }
        }
    }
}
