/// <summary>
/// A game server: its id, shown name and base url (the game commands go to url + "/session/jsoncontr").
/// </summary>
public class MSServer
{
    public int id { get; set; }
    public string name { get; set; }
    public string url { get; set; }

    public MSServer()
    {
    }
}
