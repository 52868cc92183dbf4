using UnityEngine;

/// <summary>
/// A bundle AssetBundleManager has loaded, with the names of its assets.
/// </summary>
public class LoadedAssetBundle
{
    public LoadedAssetBundle(string name, AssetBundle assetBundle)
    {
        this.name = name;
        this.assetBundle = assetBundle;
        AssetNames = assetBundle == null ? new string[0] : assetBundle.GetAllAssetNames();
    }

    public string name { get; private set; }

    public AssetBundle assetBundle { get; private set; }

    public string[] AssetNames { get; private set; }
}
