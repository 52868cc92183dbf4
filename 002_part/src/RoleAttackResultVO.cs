/// <summary>
/// One unit in an attack: hp after it, the damage it deals as shown (showDmg), ultimate damage
/// added, strikes (attackCount), colour effect (attackEffect &gt; 0 advantage) and attack change
/// (attackUp &gt; 0 raised, &lt; 0 lowered).
/// </summary>
public class RoleAttackResultVO
{
    public string id { get; set; }
    public int hp { get; set; }
    public string showDmg { get; set; }
    public int ultDmg { get; set; }
    public int attackCount { get; set; }
    public int attackEffect { get; set; }
    public int attackUp { get; set; }

    public RoleAttackResultVO()
    {
    }
}
