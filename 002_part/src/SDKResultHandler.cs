/// <summary>
/// Only writes each message it receives to the debug log.
/// </summary>
public static class SDKResultHandler
{
	public static void Handler(string message)
	{
		Log.Debug("SDKResultHandler:", message);
	}
}
