/// <summary>
/// One attribute of a figure: type is GameConstant.ROLE_ATTRIBUTE_TYPE_* (11 hp ... 16 skill
/// points), maxValue the top of its bar (a unit's max hp in battle).
/// </summary>
public class AttributeVO
{
    public int type { get; set; }
    public int value { get; set; }
    public int maxValue { get; set; }
    public string icon { get; set; }

    public AttributeVO()
    {
    }

    public int resultValue
    {
        get { return value; }
    }

    public string resultformatValue
    {
        get { return value.ToString(); }
    }

    public static AttributeVO Initialize(int type, int value, int maxValue)
    {
        AttributeVO vo = new AttributeVO();
        vo.type = type;
        vo.value = value;
        vo.maxValue = maxValue;
        vo.icon = DataHelper.GetRoleAttribute(type).resource.icon1;
        return vo;
    }
}
