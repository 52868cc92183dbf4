/// <summary>
/// Role arm table row (movement type: 1 infantry, 2 cavalry, 3 flier, 4 armored).
/// </summary>
public class RoleArm : IModel
{
    public int id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public int moveRange { get; set; }

    public RoleArm()
    {
    }

    /// <summary>
    /// The (int) casts unbox, so id and moveRange must arrive as boxed ints; a boxed long or a
    /// string throws InvalidCastException. Keys not listed here are ignored.
    /// </summary>
    public void SetValueForKey(string key, object val)
    {
        switch (key)
        {
            case "id": id = (int)val; break;
            case "name": name = val.ToString(); break;
            case "description": description = val.ToString(); break;
            case "moveRange": moveRange = (int)val; break;
        }
    }
}
