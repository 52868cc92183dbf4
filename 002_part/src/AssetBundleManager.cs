using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads and unloads the game's asset bundles by name: the downloaded copy under
/// Hotfix.downloadedPath/bundles/&lt;name&gt; when there is one, else the shipped
/// StreamingAssets/bundles/&lt;name&gt;. A loaded bundle is kept until
/// Unload. A bundle that does not exist loads as null.
/// </summary>
public class AssetBundleManager
{
    private readonly Dictionary<string, LoadedAssetBundle> _bundles = new Dictionary<string, LoadedAssetBundle>();

    public void Load(string bundleName, Action<AssetBundle> callback)
    {
        LoadedAssetBundle bundle;
        if (!_bundles.TryGetValue(bundleName, out bundle))
        {
            string path = Path.Combine(Hotfix.downloadedPath, "bundles", bundleName);
            if (!Directory.Exists(path))
            {
                path = Path.Combine(Application.streamingAssetsPath, "bundles", bundleName);
            }
            AssetBundle assetBundle = AssetBundle.LoadFromFile(path);
            if (assetBundle == null)
            {
                Log.Warn("AssetBundle not found:", bundleName);
            }
            bundle = new LoadedAssetBundle(bundleName, assetBundle);
            _bundles.Add(bundleName, bundle);
        }
        if (callback != null)
        {
            callback(bundle.assetBundle);
        }
    }

    /// <summary>
    /// Loads every named bundle, then calls back once: at once when all were loaded already, else
    /// on the next frame, as Unity's asynchronous loading does (the guide starts its next battle
    /// from the combat's end, which clears the combat's coroutines after that call returns).
    /// </summary>
    public void Load(string[] bundleNames, Action callback)
    {
        bool loaded = true;
        foreach (string bundleName in bundleNames)
        {
            loaded &= _bundles.ContainsKey(bundleName);
            Load(bundleName, (Action<AssetBundle>)null);
        }
        if (callback == null)
        {
            return;
        }
        if (loaded)
        {
            callback();
        }
        else
        {
            superTween.SuperTween.Instance.NextFrameCall(callback);
        }
    }

    /// <summary>
    /// The loaded bundle of that name, or null.
    /// </summary>
    public LoadedAssetBundle GetAssetBundle(string bundleName)
    {
        LoadedAssetBundle bundle;
        return _bundles.TryGetValue(bundleName, out bundle) ? bundle : null;
    }

    /// <summary>
    /// Unloads the bundle; what was already taken from it (prefabs kept by GameObjectFactory,
    /// sprites in use) stays.
    /// </summary>
    public void Unload(string bundleName)
    {
        LoadedAssetBundle bundle;
        if (!_bundles.TryGetValue(bundleName, out bundle))
        {
            return;
        }
        _bundles.Remove(bundleName);
        if (bundle.assetBundle != null)
        {
            bundle.assetBundle.Unload(false);
        }
    }
}
