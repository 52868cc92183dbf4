/// <summary>
/// In-app item table row, found by the payment server's game option id (TopupOption.iapItem).
/// </summary>
public class IapItem : IModel
{
    public int id { get; set; }
    public string name { get; set; }
    public long amount { get; set; }

    public IapItem()
    {
    }

    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "name": name = val.ToString(); break;
            case "amount": amount = (int)val; break;
        }
    }
}
