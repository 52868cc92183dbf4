// Stand-in for Unity's prefab assets: builds a prefab GameObject tree from a JSON file of an
// AssetBundle folder. The built tree is an asset: it is not in the scene (no Awake, no Update,
// GameObject.Find does not see it); Object.Instantiate(prefab) makes the live copy.
//
// Format (one object; "children" nest the same shape):
//   {"name": "CheckInPanel", "active": true,
//    "components": [{"type": "UIComponents", "buttons": ["Confirm"], "texts": ["Title"]},
//                   {"type": "RectTransform", "anchoredPosition": [0, 120], "sizeDelta": [600, 80]}],
//    "children": [{"name": "Title", "components": [{"type": "UIText", "_styleName": "title", "text": "Hi"}]},
//                 {"name": "Confirm", "components": [{"type": "Image", "sprite": "btn_blue"}, {"type": "UIButton"}]}]}
// - "name" defaults to the asset name for the root; "active" defaults to true. Every object has a
//   RectTransform; a "Transform"/"RectTransform" entry sets its values instead of adding one.
// - "type": a Component type by short or full name, searched in all loaded assemblies.
// - Every other key sets the field or settable property of that name (any visibility, base
//   classes included), after the whole tree is built, in file order:
//   numbers, strings, bools; enums by name or number; Color as "#RRGGBB" / "#RRGGBBAA" or
//   [r, g, b(, a)] in 0..1; Vector2/Vector3 as [x, y(, z)]; Rect as [x, y, w, h];
//   Sprite, Font, Material, Texture2D, TextAsset, AudioClip or any other asset type by name (the
//   bundle's asset of that name, a blank placeholder when there is no file);
//   GameObject or Component fields (and arrays / Lists of them) by path from the prefab root:
//   "" is the root, "Title" a child of the root, "Panel/Button" deeper; a Component field takes the
//   first component of the field's (element) type on that object; other classes as JSON objects.

namespace UnityEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Text.Json;

    static class PrefabLoader
    {
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        static readonly JsonDocumentOptions OPTIONS = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        internal static GameObject Load(string json, AssetBundle bundle, string assetName)
        {
            using (var doc = JsonDocument.Parse(json, OPTIONS))
            {
                var settings = new List<KeyValuePair<Component, JsonElement>>();
                GameObject root = Build(doc.RootElement, null, assetName, settings);
                var context = new Context { root = root, bundle = bundle, assetName = assetName };
                foreach (var pair in settings)
                {
                    foreach (var p in pair.Value.EnumerateObject())
                    {
                        if (p.Name != "type")
                        {
                            SetMember(pair.Key, p.Name, p.Value, context);
                        }
                    }
                }
                return root;
            }
        }

        /// <summary>A ScriptableObject asset: a JSON object of its fields, read as a component's.</summary>
        internal static Object LoadObject(string json, AssetBundle bundle, string assetName, Type type)
        {
            using (var doc = JsonDocument.Parse(json, OPTIONS))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = assetName;
                var context = new Context { bundle = bundle, assetName = assetName };
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    SetMember(asset, p.Name, p.Value, context);
                }
                return asset;
            }
        }

        class Context
        {
            public GameObject root;
            public AssetBundle bundle;
            public string assetName;
        }

        static GameObject Build(JsonElement e, Transform parent, string assetName, List<KeyValuePair<Component, JsonElement>> settings)
        {
            JsonElement v;
            string name = e.TryGetProperty("name", out v) ? v.GetString() : (parent == null ? assetName : "GameObject");
            var go = new GameObject(name, true, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.AttachTo(parent);
            }
            if (e.TryGetProperty("active", out v))
            {
                go.SetActiveFlag(v.GetBoolean());
            }
            if (e.TryGetProperty("components", out v))
            {
                foreach (var c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = FindType(typeName);
                    if (type == null)
                    {
                        throw new InvalidOperationException("Prefab '" + assetName + "': no component type '" + typeName + "'.");
                    }
                    Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                    settings.Add(new KeyValuePair<Component, JsonElement>(component, c));
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (var child in v.EnumerateArray())
                {
                    Build(child, go.transform, assetName, settings);
                }
            }
            return go;
        }

        static Type FindType(string name)
        {
            Type found;
            if (_types.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = assembly.GetType(name);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                {
                    found = t;
                    break;
                }
            }
            if (found == null)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (var t in types)
                    {
                        if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                        {
                            found = t;
                            break;
                        }
                    }
                    if (found != null)
                    {
                        break;
                    }
                }
            }
            if (found != null)
            {
                _types[name] = found;
            }
            return found;
        }

        static void SetMember(object target, string name, JsonElement value, Context context)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var field = t.GetField(name, FLAGS);
                if (field != null && !field.IsInitOnly)
                {
                    field.SetValue(target, Convert(value, field.FieldType, context));
                    return;
                }
                var property = t.GetProperty(name, FLAGS);
                if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, Convert(value, property.PropertyType, context));
                    return;
                }
            }
            throw new InvalidOperationException("Prefab '" + context.assetName + "': " + target.GetType().Name + " has no settable member '" + name + "'.");
        }

        static object Convert(JsonElement v, Type type, Context context)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (type == typeof(bool))
            {
                return v.GetBoolean();
            }
            if (type.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Vector2))
            {
                float[] f = Floats(v);
                return new Vector2(f[0], f[1]);
            }
            if (type == typeof(Vector3))
            {
                float[] f = Floats(v);
                return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
            }
            if (type == typeof(Rect))
            {
                float[] f = Floats(v);
                return new Rect(f[0], f[1], f[2], f[3]);
            }
            if (type == typeof(Color) || type == typeof(Color32))
            {
                Color c = ParseColor(v);
                return type == typeof(Color) ? (object)c : (Color32)c;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Resolve(v.GetString(), context);
                if (type == typeof(GameObject))
                {
                    return go;
                }
                var component = go.GetComponent(type);
                if (component == null)
                {
                    throw new InvalidOperationException("Prefab '" + context.assetName + "': no " + type.Name + " on '" + v.GetString() + "'.");
                }
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string assetName = v.GetString();
                return context.bundle != null ? context.bundle.LoadAsset(assetName, type) : Placeholder.Create(type, assetName);
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                var array = Array.CreateInstance(element, v.GetArrayLength());
                int i = 0;
                foreach (var item in v.EnumerateArray())
                {
                    array.SetValue(Convert(item, element, context), i++);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in v.EnumerateArray())
                {
                    list.Add(Convert(item, element, context));
                }
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object instance = Activator.CreateInstance(type, true);
                foreach (var p in v.EnumerateObject())
                {
                    SetMember(instance, p.Name, p.Value, context);
                }
                return instance;
            }
            throw new InvalidOperationException("Prefab '" + context.assetName + "': cannot read " + v.GetRawText() + " as " + type.Name + ".");
        }

        static GameObject Resolve(string path, Context context)
        {
            if (string.IsNullOrEmpty(path))
            {
                return context.root;
            }
            var t = context.root.transform.Find(path);
            if (t == null)
            {
                throw new InvalidOperationException("Prefab '" + context.assetName + "': no object at path '" + path + "'.");
            }
            return t.gameObject;
        }

        static float[] Floats(JsonElement v)
        {
            var list = new List<float>();
            foreach (var item in v.EnumerateArray())
            {
                list.Add(item.GetSingle());
            }
            return list.ToArray();
        }

        static Color ParseColor(JsonElement v)
        {
            if (v.ValueKind == JsonValueKind.Array)
            {
                float[] f = Floats(v);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            string hex = v.GetString().TrimStart('#');
            uint value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length == 6)
            {
                value = (value << 8) | 0xFF;
            }
            return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
        }
    }
}
