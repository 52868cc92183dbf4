/// <summary>
/// The account the actor belongs to (Actor.user): user-server id and the account's user id text.
/// </summary>
public class GameUser
{
    public long id { get; set; }
    public string userId { get; set; }

    public GameUser()
    {
    }
}
