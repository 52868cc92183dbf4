/// <summary>
/// A server reply that changes the player state when it is accepted (GameUtil.CheckResponse).
/// </summary>
public interface IResult
{
    void Apply();
}
