using UnityEngine;

/// <summary>
/// A summon round started on this device, kept in PlayerPrefs (GameConstant.PREFS_KEY_LOCAL_SUMMON_DATA)
/// so that an unfinished round is resumed after a restart.
/// </summary>
public class LocalSummon
{
    public bool isEndSummon { get; set; }
    public ActorSummonRecord localActorSummonRecord { get; set; }

    public LocalSummon()
    {
    }

    /// <summary>
    /// The saved round, or null when none was saved.
    /// </summary>
    public static LocalSummon GetLocalSummon()
    {
        string json = PlayerPrefs.GetString(GameConstant.PREFS_KEY_LOCAL_SUMMON_DATA);
        return string.IsNullOrEmpty(json) ? null : JSON.Decode<LocalSummon>(json);
    }

    /// <summary>
    /// Saves a round that has just started (or its newer record).
    /// </summary>
    public static void Initialize(ActorSummonRecord record)
    {
        LocalSummon local = new LocalSummon();
        local.isEndSummon = false;
        local.localActorSummonRecord = record;
        local.Save();
    }

    /// <summary>
    /// Marks the saved round as ended.
    /// </summary>
    public static void EndSummon()
    {
        LocalSummon local = GetLocalSummon();
        if (local != null)
        {
            local.isEndSummon = true;
            local.Save();
        }
    }

    private void Save()
    {
        PlayerPrefs.SetString(GameConstant.PREFS_KEY_LOCAL_SUMMON_DATA, JSON.Encode(this));
    }
}
