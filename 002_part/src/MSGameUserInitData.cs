using System.Collections.Generic;

/// <summary>
/// Master server answer to initData: the account, its players (one per game server) and the
/// player last used. Kept JSON-encoded in PlayerPrefs "msGameUserInitData" by GameData.
/// </summary>
public class MSGameUserInitData
{
    public MSGameUser gameUser { get; set; }
    public List<MSPlayer> players { get; set; }
    public long lastPlayerId { get; set; }
    public bool newPlayer { get; set; }

    public MSGameUserInitData()
    {
    }

    /// <summary>
    /// The player whose id is lastPlayerId; the first player when none matches.
    /// </summary>
    public MSPlayer GetLastPlayer()
    {
        MSPlayer player = players.Find(p => p.id == lastPlayerId);
        return player ?? players[0];
    }
}
