// Stand-in for UnityEngine.Object (headless): names, Unity's "destroyed object equals null",
// Instantiate (deep clone of a GameObject subtree with references remapped) and Destroy.
// Also the SerializeField attribute and ScriptableObject (a plain asset base).

namespace UnityEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        string _name = "";

        // Really destroyed: compares equal to null from now on.
        internal bool destroyed;

        // Destroy was called; the object goes at the end of the frame, as in Unity.
        internal bool destroyPending;

        /// <summary>A component's name is its GameObject's name.</summary>
        public string name
        {
            get { return this is Component c ? c.gameObject.name : _name; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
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

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }

        /// <summary>Local values are kept in both cases (there is no world space here).</summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }

        /// <summary>Marks the object; it is destroyed at the end of the current (or next) frame.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            Host.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj))
            {
                return;
            }
            // allowDestroyingAssets is never passed on here. Unity refuses to destroy an asset
            // unless that argument is true, and gives an error instead.
            Host.DestroyNow(obj);
        }

        /// <summary>Components of type T on active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var root in Host.roots.ToArray())
            {
                // Only components are collected, so FindObjectsOfType<GameObject>() always gives
                // an empty array here, while Unity returns the active GameObjects of the scene.
                foreach (var c in root.GetComponentsInChildren<Component>(false))
                {
                    if (c is T t)
                    {
                        list.Add(t);
                    }
                }
            }
            return list.ToArray();
        }

        internal Object ShallowClone()
        {
            var copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            copy.destroyPending = false;
            return copy;
        }
    }

    /// <summary>Base of data assets; no engine behaviour.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Only the constructor and field initialisers run here. Unity's CreateInstance also
            // calls Awake and OnEnable on the new instance.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    /// <summary>
    /// Instantiate: a new GameObject and a new instance of each component (constructor and field
    /// initialisers run) for the whole subtree, then the serialized state is copied: public
    /// instance fields and [SerializeField] fields (the built-in components keep their engine state
    /// in such fields), with references to objects inside the subtree remapped to the clone.
    /// </summary>
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source;
            if (original is GameObject g)
            {
                source = g;
            }
            else if (original is Component c)
            {
                source = c.gameObject;
            }
            else
            {
                // This is only a member-wise copy, so arrays, lists and [Serializable] class
                // instances held in fields stay shared with the original, and fields that are not
                // serialized keep their values. Unity's Instantiate of such an object copies
                // serialized collections and objects into new ones.
                var copy = original.ShallowClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CreateTree(source, map, pairs);
            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            root.name = source.name + "(Clone)";
            root.transform.SetParent(parent, false);
            Host.Awaken(root);
            return original is Component ? map[original] : root;
        }

        static GameObject CreateTree(GameObject source, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, false, source.transform.GetType());
            go.SetActiveFlag(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, go.transform));
            foreach (var component in source.components.ToArray())
            {
                if (component is Transform)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                go.Attach(copy);
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            foreach (var child in source.transform.children.ToArray())
            {
                var childCopy = CreateTree(child.gameObject, map, pairs);
                childCopy.transform.AttachTo(go.transform);
            }
            return go;
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (_fields.TryGetValue(type, out result))
            {
                return result;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral)
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    if (IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            _fields[type] = result;
            return result;
        }

        static bool IsSerializable(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableElement(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract)
            {
                return false;
            }
            // [Serializable] classes and structs of the game and of this stand-in; not the BCL's
            // collections (Dictionary is [Serializable] in .NET but not serialized by Unity).
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        static bool IsSerializableElement(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null field of a [Serializable] class type stays null in the clone. Unity's
            // serializer does not keep null for such fields and gives them a new default instance
            // instead.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            // A struct is returned as one copy without walking its fields. References inside it to
            // objects of the copied subtree therefore still point at the originals, while Unity
            // remaps such references inside serialized structs as well.
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType)
            {
                return value;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // A [Serializable] class: copied by value, as Unity's serializer does.
            var instance = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
