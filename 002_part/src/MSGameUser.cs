/// <summary>
/// The account as the master server knows it (MSGameUserInitData.gameUser).
/// </summary>
public class MSGameUser
{
    public string userId { get; set; }
    public string sessionId { get; set; }
    public string lastLoginIp { get; set; }
    public bool guest { get; set; }

    public MSGameUser()
    {
    }
}
