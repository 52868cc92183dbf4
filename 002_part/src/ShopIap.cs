/// <summary>
/// Shop iap table row: a crystal pack (amount plus bonus), on sale between startTime and endTime
/// (server ms; 0 = no bound).
/// </summary>
public class ShopIap : IModel
{
    public int id { get; set; }
    public string name { get; set; }
    public int sn { get; set; }
    public string description { get; set; }
    public string resourceCode { get; set; }
    public IapType iapType { get; set; }
    public long amount { get; set; }
    public long bonus { get; set; }
    public long startTime { get; set; }
    public long endTime { get; set; }

    public ShopIap()
    {
    }

    public Resource resource
    {
        get { return DataHelper.GetResource(resourceCode); }
    }

    public long GetTotalAmount()
    {
        // Amount 300 with bonus 30 gives 330.
        return amount + bonus;
    }

    public bool CheckActive()
    {
        long now = TimeUtil.ServerMilliseconds;
        // The start bound is inclusive and the end bound exclusive: with startTime 1000 and
        // endTime 2000, now 1000 is active and now 2000 is not. A zero bound is skipped, so 0 and
        // 0 is always active.
        return (startTime == 0 || now >= startTime) && (endTime == 0 || now < endTime);
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "name": name = val.ToString(); break;
            case "sn": sn = (int)val; break;
            case "description": description = val.ToString(); break;
            case "resourceCode": resourceCode = val.ToString(); break;
            // The value unboxes to int and is then cast to the enum, so any int is accepted, even
            // one IapType does not name.
            case "iapType": iapType = (IapType)(int)val; break;
            // The long columns need a boxed long: a boxed int throws InvalidCastException here,
            // unlike the int columns.
            case "amount": amount = (long)val; break;
            case "bonus": bonus = (long)val; break;
            case "startTime": startTime = (long)val; break;
            case "endTime": endTime = (long)val; break;
        }
    }
}
