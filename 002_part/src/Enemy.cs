/// <summary>
/// Enemy table row; roleType is CombatConstant.COMBAT_ROLE_TYPE_MINI or COMBAT_ROLE_TYPE_HERO.
/// </summary>
public class Enemy : Figure
{
    public int roleType { get; set; }

    public Enemy()
    {
    }

    public override void SetValueForKey(string key, object val)
    {
        if (key == "roleType")
        {
            roleType = (int)val;
        }
        else
        {
            base.SetValueForKey(key, val);
        }
    }
}
