/// <summary>
/// A defender shown on a site row (its weapon icon).
/// </summary>
public class MemberVO
{
    public int enemyId { get; set; }
    public string weaponIcon { get; set; }

    public MemberVO()
    {
    }

    public static MemberVO Initialize(Enemy enemy)
    {
        MemberVO vo = new MemberVO();
        vo.enemyId = enemy.id;
        vo.weaponIcon = enemy.roleWeapon.resource.icon1;
        return vo;
    }
}
