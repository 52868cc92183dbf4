using System;
using UnityEngine;

/// <summary>
/// Named assets (skeleton data, scene configurations, ...) from the loaded bundles.
/// </summary>
public class AssetManager
{
    /// <summary>
    /// Calls back with the asset from the first loaded bundle that lists one of that name; when
    /// none lists it, with what the first loaded bundle gives for that name (null without bundles).
    /// </summary>
    public void GetAsset<T>(string assetName, Action<T> callback) where T : UnityEngine.Object
    {
        T asset = null;
        foreach (AssetBundle bundle in AssetBundle.GetAllLoadedAssetBundles())
        {
            if (Array.Exists(bundle.GetAllAssetNames(), n => string.Equals(n, assetName, StringComparison.OrdinalIgnoreCase)))
            {
                asset = bundle.LoadAsset<T>(assetName);
                break;
            }
            if (asset == null)
            {
                asset = bundle.LoadAsset<T>(assetName);
            }
        }
        callback(asset);
    }
}
