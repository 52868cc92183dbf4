// Stand-in for UnityEngine.AssetBundle: a bundle is a folder (normally
// Application.streamingAssetsPath/bundles/<bundle>/). Each <Name>.json in it is a prefab (see
// PrefabLoader.cs), unless a ScriptableObject is asked for (then it holds that asset's fields);
// any other file is an asset named after the file without its extension. Asset
// names are matched without regard to case; a missing non-prefab asset is a blank placeholder.

namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> _loaded = new List<AssetBundle>();
        static readonly string[] IMAGE_EXTENSIONS = { ".png", ".jpg", ".jpeg" };

        readonly string _folder;
        readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        AssetBundle(string folder)
        {
            _folder = folder;
            name = Path.GetFileName(folder);
        }

        /// <summary>The bundle in that folder; null when there is no such folder. A loaded bundle is returned again.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string folder = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (var b in _loaded)
            {
                if (b._folder == folder)
                {
                    return b;
                }
            }
            var bundle = new AssetBundle(folder);
            _loaded.Add(bundle);
            return bundle;
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            return _loaded.ToArray();
        }

        /// <summary>Unloads the bundle; with true, the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            _loaded.Remove(this);
            if (unloadAllLoadedObjects)
            {
                foreach (var asset in _assets.Values)
                {
                    if (asset != null)
                    {
                        DestroyImmediate(asset, true);
                    }
                }
            }
            _assets.Clear();
            destroyed = true;
        }

        IEnumerable<string> Files()
        {
            return Directory.EnumerateFiles(_folder, "*", SearchOption.AllDirectories)
                .Where(f => !Path.GetFileName(f).StartsWith("."));
        }

        /// <summary>The plain asset names (file names without extension), sorted.</summary>
        public string[] GetAllAssetNames()
        {
            return Files().Select(Path.GetFileNameWithoutExtension).Distinct().OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        /// <summary>
        /// GameObject: the prefab built from name.json (null if none); a component type: that
        /// component of the prefab's root; Sprite and Texture2D: sized from a .png/.jpg of that name;
        /// TextAsset: the content of the file of that name; a ScriptableObject: its fields from
        /// name.json (set as a prefab's component fields); anything else (or no file): a blank
        /// placeholder of that name. The same name and type give the same object.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            if (name == null)
            {
                return null;
            }
            string key = Key(type, name);
            Object asset;
            if (_assets.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            asset = Load(name, type);
            _assets[key] = asset;
            return asset;
        }

        Object Load(string name, Type type)
        {
            var files = FilesNamed(name);
            if (files.Count == 0 && (name.Contains("/") || name.Contains(".")))
            {
                files = FilesNamed(Path.GetFileNameWithoutExtension(name));
                name = Path.GetFileNameWithoutExtension(name);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ||
                (type == typeof(Object) && files.Any(IsPrefab)))
            {
                string json = files.FirstOrDefault(IsPrefab);
                if (json == null)
                {
                    return null;
                }
                var prefab = PrefabLoader.Load(File.ReadAllText(json), this, name);
                _assets[Key(typeof(GameObject), name)] = prefab;
                return type == typeof(GameObject) || type == typeof(Object) ? prefab : prefab.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && files.Any(IsPrefab))
            {
                return PrefabLoader.LoadObject(File.ReadAllText(files.First(IsPrefab)), this, name, type);
            }
            string image = files.FirstOrDefault(f => IMAGE_EXTENSIONS.Contains(Path.GetExtension(f).ToLowerInvariant()));
            if (image != null && (type == typeof(Sprite) || type == typeof(Texture2D)))
            {
                var texture = new Texture2D(0, 0);
                texture.LoadImage(File.ReadAllBytes(image));
                texture.name = name;
                if (type == typeof(Texture2D))
                {
                    return texture;
                }
                var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return sprite;
            }
            if (type == typeof(TextAsset) && files.Count > 0)
            {
                var text = new TextAsset(File.ReadAllText(files[0]));
                text.bytes = File.ReadAllBytes(files[0]);
                text.name = name;
                return text;
            }
            return Placeholder.Create(type, name);
        }

        // The cache key of an asset: its type and its name without regard to case.
        static string Key(Type type, string name)
        {
            return type.FullName + ":" + name.ToLowerInvariant();
        }

        static bool IsPrefab(string file)
        {
            return Path.GetExtension(file).Equals(".json", StringComparison.OrdinalIgnoreCase);
        }

        List<string> FilesNamed(string name)
        {
            return Files().Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal).ToList();
        }
    }
}
