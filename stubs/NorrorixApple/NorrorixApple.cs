// Stand-in for the iOS advertising-id plug-in (NorrorixApple): no device here has an advertising
// id, so it answers empty.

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
