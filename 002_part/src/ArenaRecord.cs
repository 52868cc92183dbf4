using System.Collections.Generic;

/// <summary>
/// The actor's arena season: status (GameConstant.ACTOR_ARENA_STATUS_*), tier, scores, rank, the
/// current win streak (0..7), duels left, season end (server ms), the featured heroes, and the
/// opponents of a pending match (null when no match is pending).
/// </summary>
public class ArenaRecord
{
    public int status { get; set; }
    public int tier { get; set; }
    public int attackScore { get; set; }
    public int currentAttackScore { get; set; }
    public int defenceScore { get; set; }
    public int rank { get; set; }
    public int winCount { get; set; }
    public int chance { get; set; }
    public long endTime { get; set; }
    public int[] seasonHeroes { get; set; }
    public List<ArenaActor> matchInfo { get; set; }

    public ArenaRecord()
    {
    }
}
