/// <summary>
/// One player of the account on one game server (MSGameUserInitData.players).
/// </summary>
public class MSPlayer
{
    public long id { get; set; }
    public string name { get; set; }
    public MSServer server { get; set; }

    public MSPlayer()
    {
    }
}
