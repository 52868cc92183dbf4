/// <summary>
/// A chain challenge in its list; status -1 not open, 0 open, 1 passed
/// (GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_*).
/// </summary>
public class ChainChallengeVO
{
    public int chainChallengeId { get; set; }
    public string name { get; set; }
    public int status { get; set; }

    public ChainChallengeVO()
    {
    }
}
