/// <summary>
/// Chain challenge stage status: open and not done, passed.
/// </summary>
public enum ChainChallengeStatusType
{
    UNDONE = GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_OPEN,
    DONE = GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_PASS
}
