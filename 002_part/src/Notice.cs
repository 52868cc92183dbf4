/// <summary>
/// A notification posted through NotificationCenter: its name and an optional body.
/// </summary>
public class Notice
{
    public Notice(string name, object body)
    {
        Name = name;
        Body = body;
    }

    public string Name { get; private set; }

    public object Body { get; private set; }
}
