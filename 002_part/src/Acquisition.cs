/// <summary>
/// Something gained: targetType is GameConstant.ACQUISITION_TARGET_TYPE_* (1 article, 2 actor
/// attribute such as stamina, 3 hero, 4 currency), targetId its config id, amount how many (the
/// star for a hero).
/// </summary>
public class Acquisition
{
    public int targetType { get; set; }
    public int targetId { get; set; }
    public long amount { get; set; }

    public Acquisition()
    {
    }
}
