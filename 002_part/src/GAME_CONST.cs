/// <summary>
/// Notification names posted with Actor.Notify and handled by the view models; each value equals
/// its name.
/// </summary>
public static class GAME_CONST
{
    public const string STAMINA_CHANGED = "STAMINA_CHANGED";
    public const string TASK_STATUS_CHANGE = "TASK_STATUS_CHANGE";
    public const string MAIL_STATUS_CHANGE = "MAIL_STATUS_CHANGE";
    public const string ACTIVITY_VIEW_CLOSE = "ACTIVITY_VIEW_CLOSE";
    public const string CHECKIN_VIEW_CLOSE = "CHECKIN_VIEW_CLOSE";
    public const string SPECIAL_CHECKIN_VIEW_CLOSE = "SPECIAL_CHECKIN_VIEW_CLOSE";
    public const string GAME_SETTING_CHANGED = "GAME_SETTING_CHANGED";
    public const string HERO_SKILL_CHANGED = "HERO_SKILL_CHANGED";
    public const string HERO_SKILL_FILTER = "HERO_SKILL_FILTER";
    public const string HERO_SORT_CHANGED = "HERO_SORT_CHANGED";
    public const string ARTICLE_CHANGED = "ARTICLE_CHANGED";
    public const string ARENA_DUEL_CHANCE_CHANGED = "ARENA_DUEL_CHANCE_CHANGED";
}
