using UnityEngine;

/// <summary>
/// Which help pages this device has already shown (PlayerPrefs "local_help_tips_&lt;helpKey&gt;").
/// </summary>
public static class LocalHelpTips
{
    private const string PREFS_KEY = "local_help_tips_";

    /// <summary>
    /// True the first time a help key is checked; later checks give false.
    /// </summary>
    public static bool CheckFirstHelpTips(string helpKey)
    {
        if (PlayerPrefs.GetInt(PREFS_KEY + helpKey, 0) == 1)
        {
            return false;
        }
        PlayerPrefs.SetInt(PREFS_KEY + helpKey, 1);
        return true;
    }
}
