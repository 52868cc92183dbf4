/// <summary>
/// An event sent with Container.DispatchEvent.
/// </summary>
public class CEvent
{
    public CEvent(string type, object data)
    {
        this.type = type;
        this.data = data;
    }

    public string type { get; private set; }

    public object data { get; private set; }
}
