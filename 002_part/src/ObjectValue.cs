/// <summary>
/// A thing and an amount: ConfigValue costs (an Article and how many) and hero advance costs
/// (an article id and how many).
/// </summary>
public class ObjectValue<T>
{
    public T obj { get; set; }
    public int value { get; set; }

    public ObjectValue()
    {
    }

    public ObjectValue(T obj, int value)
    {
        this.obj = obj;
        this.value = value;
    }
}
