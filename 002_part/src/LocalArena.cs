using System;
using UnityEngine;

/// <summary>
/// The arena state last seen on this device (GameConstant.PREFS_KEY_LOCAL_ARENA_DATA): the record,
/// whether a match (chosen opponents) is pending and whether the last duel has ended. At start-up
/// a pending match reopens the opponent list.
/// </summary>
public class LocalArena
{
    public ArenaRecord record { get; set; }
    public bool isMatching { get; set; }
    public bool isDuelEnded { get; set; }

    public LocalArena()
    {
    }

    public static void Initialize(ArenaRecord record, bool isMatching, bool isDuelEnded)
    {
        LocalArena local = new LocalArena();
        local.record = record;
        local.isMatching = isMatching;
        local.isDuelEnded = isDuelEnded;
        PlayerPrefs.SetString(GameConstant.PREFS_KEY_LOCAL_ARENA_DATA, JSON.Encode(local));
    }

    /// <summary>
    /// Calls back true after opening the arena opponent list when a match was pending and the
    /// server still has it; false otherwise.
    /// </summary>
    public static void CheckArena(Action<bool> callback)
    {
        string json = PlayerPrefs.GetString(GameConstant.PREFS_KEY_LOCAL_ARENA_DATA);
        LocalArena local = string.IsNullOrEmpty(json) ? null : JSON.Decode<LocalArena>(json);
        if (local == null || !local.isMatching)
        {
            callback(false);
            return;
        }
        ArenaViewModel viewModel = Game.ViewModelManager.arenaViewModel;
        viewModel.GetActorArenaDashboard(() =>
        {
            ArenaRecord current = viewModel.arenaDashboard.record;
            if (current == null || current.matchInfo == null)
            {
                Initialize(current, false, local.isDuelEnded);
                callback(false);
                return;
            }
            Game.ViewManager.OpenArenaChooseView();
            callback(true);
        });
    }
}
