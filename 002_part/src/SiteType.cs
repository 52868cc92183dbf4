/// <summary>
/// Site.siteType values. Story sites follow their chapter type (1/2/3 easy/hard/lunatic,
/// 21/22/23 world 2); Arena must be 5 (CombatInitTeam gives arena defenders their own ids).
/// </summary>
public static class SiteType
{
    public const int Battle = 1;
    public const int Doom = 2;
    public const int Elite = 3;
    public const int TrainingTower = 4;
    public const int Arena = 5;
    public const int REFIT = 7;
    public const int Hero = 8;
    public const int SpecialHero = 10;
    public const int Adventure4 = 21;
    public const int Adventure5 = 22;
    public const int Adventure6 = 23;
    public const int Guide = 99;
}
