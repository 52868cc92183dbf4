/// <summary>
/// A battle in progress, saved to PlayerPrefs "&lt;actorId&gt;_unfinished_combat_report" after each
/// turn so it can be resumed or given up after a restart.
/// </summary>
public class CombatLog
{
    public long combatId { get; set; }
    public int siteId { get; set; }
    public int siteType { get; set; }
    public ArenaActor arenaActor { get; set; }
    public CombatForm atkForm { get; set; }
    public int cost1 { get; set; }
    public int cost2 { get; set; }
    public string reportStr { get; set; }
    public int errorCode { get; set; }
    public string errorMessage { get; set; }

    public CombatLog()
    {
    }

    /// <summary>
    /// An arena battle also keeps the attacking form it started with.
    /// </summary>
    public static CombatLog Initialize(long combatId, int siteId, int siteType, ArenaActor arenaActor)
    {
        CombatLog log = new CombatLog();
        log.combatId = combatId;
        log.siteId = siteId;
        log.siteType = siteType;
        log.arenaActor = arenaActor;
        if (arenaActor != null)
        {
            log.atkForm = LocalTeams.GetLocalTeams().GetCombatActorHeroForm();
        }
        return log;
    }

    public CombatReport combatReport
    {
        get { return JSON.Decode<CombatReport>(reportStr); }
    }

    public void UpdateReport(string report)
    {
        reportStr = report;
    }

    public void SetErrorMessage(int code, string error)
    {
        errorCode = code;
        errorMessage = error;
    }
}
