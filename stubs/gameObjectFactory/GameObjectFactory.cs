// Stand-in for gameObjectFactory.GameObjectFactory (a small Unity utility library, in the form
// the game calls): keeps prefabs from the loaded AssetBundles by name, with the bundle each came
// from, and hands out new instances of them, also after the bundle has been unloaded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace gameObjectFactory
{
    public class GameObjectFactory
    {
        private class Entry
        {
            public GameObject prefab;
            public string bundleName;
        }

        private static GameObjectFactory _instance;

        public static GameObjectFactory Instance
        {
            get { return _instance ?? (_instance = new GameObjectFactory()); }
        }

        private readonly Dictionary<string, Entry> _prefabs = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Finds the prefab in the loaded AssetBundles and keeps it under its name (and the asked name), then calls
        /// back.
        /// </summary>
        public void Initialize(string assetName, Action callback)
        {
            foreach (var bundle in AssetBundle.GetAllLoadedAssetBundles())
            {
                GameObject prefab = bundle.LoadAsset<GameObject>(assetName);
                if (prefab != null)
                {
                    var entry = new Entry { prefab = prefab, bundleName = bundle.name };
                    _prefabs[prefab.name] = entry;
                    _prefabs[assetName] = entry;
                    break;
                }
            }
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Initializes every named prefab, then calls back once.
        /// </summary>
        public void InitializeAll(IEnumerable<string> assetNames, Action callback)
        {
            foreach (var assetName in assetNames)
            {
                Initialize(assetName, null);
            }
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Forgets the prefabs that came from that bundle.
        /// </summary>
        public void Dispose(string bundleName)
        {
            var names = new List<string>();
            foreach (var pair in _prefabs)
            {
                if (pair.Value.bundleName == bundleName)
                {
                    names.Add(pair.Key);
                }
            }
            foreach (var name in names)
            {
                _prefabs.Remove(name);
            }
        }

        /// <summary>
        /// A new live instance of the prefab of that name, or null when none is kept.
        /// </summary>
        public GameObject GetGameObject(string name)
        {
            Entry entry;
            if (name == null || !_prefabs.TryGetValue(name, out entry))
            {
                return null;
            }
            return UnityEngine.Object.Instantiate(entry.prefab);
        }
    }
}
