/// <summary>
/// Chain challenge status (GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_*): not open, open and not
/// passed yet.
/// </summary>
public enum RefreshType
{
    UNOPEN = GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_NOT_OPEN,
    BEFORE = GameConstant.ACTOR_CHAIN_CHALLENGE_STATUS_OPEN
}
