using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Resource updates. The resource server lists packages {name, type, version, uri}: a package of
/// type ENGINE is a whole client, the others are resource packs (BUNDLE: asset bundles, DATA:
/// configuration tables). Versions are dotted numbers ("1.0.2"). A client newer than
/// GameConfig.Channel.version must be installed from its uri; a pack newer than the local one
/// (kept in PlayerPrefs, "0" before the first download) is downloaded and unzipped into
/// downloadedPath.
/// </summary>
public static class Hotfix
{
    public const string TYPE_ENGINE = "engine";
    public const string TYPE_BUNDLE = "bundle";
    public const string TYPE_DATA = "data";

    /// <summary>
    /// The game's id on the servers (GameService sends it as g and gameId).
    /// </summary>
    private const string APP = "9";
    private const string PLATFORM = "android";
    private const string PREFS_KEY_VERSION = "HOTFIX_VERSION_";

    /// <summary>
    /// Where downloaded resources go (bundles under bundles/&lt;name&gt;).
    /// </summary>
    public static string downloadedPath
    {
        get { return Path.Combine(Application.persistentDataPath, "Downloaded"); }
    }

    /// <summary>
    /// Asks the resource server and calls back with the client to install (null when there is
    /// none) and the packs to download. When the server cannot be asked, nothing is updated.
    /// </summary>
    public static void CheckPackagesVersion(Action<Tuple<ResourcePackage, List<ResourcePackage>>> callback)
    {
        GameService.GetPackage(APP, PLATFORM, Game.LanguageManager.language, GameConfig.Channel.name, response =>
        {
            ResourcePackage client = null;
            List<ResourcePackage> packs = new List<ResourcePackage>();
            if (GameUtil.CheckResponse(response, false) && response.message != null)
            {
                foreach (ResourcePackage pkg in (List<ResourcePackage>)response.message)
                {
                    if (pkg.type == TYPE_ENGINE)
                    {
                        if (CompareVersion(pkg.version, GameConfig.Channel.version) > 0 &&
                            (client == null || CompareVersion(pkg.version, client.version) > 0))
                        {
                            client = pkg;
                        }
                    }
                    else if (CompareVersion(pkg.version, GetLocalVersion(pkg.name)) > 0)
                    {
                        packs.Add(pkg);
                    }
                }
            }
            callback(new Tuple<ResourcePackage, List<ResourcePackage>>(client, packs));
        });
    }

    /// <summary>
    /// What installing these packs takes: a restart for asset bundles (the base ones are loaded
    /// already), a reload for tables; noUpdateRes names the packs that are already up to date.
    /// </summary>
    public static void FixedStatus(List<ResourcePackage> pkgs, out bool restartRequired, out bool dataReloadRequired, out List<string> noUpdateRes)
    {
        restartRequired = false;
        dataReloadRequired = false;
        noUpdateRes = new List<string>();
        foreach (ResourcePackage pkg in pkgs)
        {
            if (CompareVersion(pkg.version, GetLocalVersion(pkg.name)) <= 0)
            {
                noUpdateRes.Add(pkg.name);
                continue;
            }
            if (pkg.type == TYPE_BUNDLE)
            {
                restartRequired = true;
            }
            else if (pkg.type == TYPE_DATA)
            {
                dataReloadRequired = true;
            }
        }
    }

    /// <summary>
    /// Downloads and unzips the packs one after another (a failed download is retried), records
    /// each new version, then calls onDone(restartRequired, dataReloadRequired, names of the
    /// bundle packs). onProgress(total, index, progress of that pack) follows the downloads.
    /// </summary>
    public static void DownloadResourcePackages(List<ResourcePackage> pkgs, Action<int, int, float> onProgress, Action<bool, bool, IList<string>> onDone)
    {
        bool restartRequired;
        bool dataReloadRequired;
        List<string> noUpdateRes;
        FixedStatus(pkgs, out restartRequired, out dataReloadRequired, out noUpdateRes);
        List<string> bundleNames = new List<string>();
        foreach (ResourcePackage pkg in pkgs)
        {
            if (pkg.type == TYPE_BUNDLE)
            {
                bundleNames.Add(pkg.name);
            }
        }

        Directory.CreateDirectory(downloadedPath);
        DownloadManager downloadManager = new DownloadManager();
        downloadManager.SetDownloadDirectory(downloadedPath);
        downloadManager.downloadProgress = (total, index, progress, done) =>
        {
            onProgress(total, index, progress);
            if (!done)
            {
                return;
            }
            ResourcePackage pkg = pkgs[index];
            PlayerPrefs.SetString(PREFS_KEY_VERSION + pkg.name, pkg.version);
            PlayerPrefs.Save();
            if (index == total - 1)
            {
                onDone(restartRequired, dataReloadRequired, bundleNames);
            }
        };
        downloadManager.StartDownload(pkgs);
    }

    private static string GetLocalVersion(string packageName)
    {
        string version = PlayerPrefs.GetString(PREFS_KEY_VERSION + packageName);
        return string.IsNullOrEmpty(version) ? "0" : version;
    }

    /// <summary>
    /// Compares dotted version numbers part by part ("1.10" is newer than "1.9"; missing parts
    /// count as 0).
    /// </summary>
    private static int CompareVersion(string a, string b)
    {
        string[] partsA = (a ?? "0").Split('.');
        string[] partsB = (b ?? "0").Split('.');
        for (int i = 0; i < Math.Max(partsA.Length, partsB.Length); i++)
        {
            int x = i < partsA.Length ? ParseInt(partsA[i]) : 0;
            int y = i < partsB.Length ? ParseInt(partsB[i]) : 0;
            if (x != y)
            {
                return x.CompareTo(y);
            }
        }
        return 0;
    }

    private static int ParseInt(string text)
    {
        int value;
        return int.TryParse(text, out value) ? value : 0;
    }
}
