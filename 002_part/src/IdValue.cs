/// <summary>
/// Server reply of one value with its id, e.g. actorMoney answers {id: currency, value: amount}.
/// </summary>
public class IdValue<T>
{
    public int id { get; set; }
    public T value { get; set; }

    public IdValue()
    {
    }
}
