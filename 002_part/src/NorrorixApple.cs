/// <summary>
/// The iOS side of the device: its advertising id (IDFA).
/// </summary>
public static class NorrorixApple
{
    /// <summary>
    /// The advertising id; empty, as this machine has none.
    /// </summary>
    public static string GetIDFA()
    {
        return string.Empty;
    }
}
