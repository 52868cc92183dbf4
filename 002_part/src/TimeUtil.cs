using System;
using System.Globalization;

/// <summary>
/// Clock and time formatting. Server time is local time corrected by GameData.dtTime (server time
/// minus local time at log-in).
/// </summary>
public static class TimeUtil
{
    /// <summary>
    /// Local Unix time in milliseconds.
    /// </summary>
    public static long Milliseconds
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
    }

    public static long ServerMilliseconds
    {
        get { return Milliseconds + GameData.dtTime; }
    }

    /// <summary>
    /// Server time as a local date.
    /// </summary>
    public static DateTime ServerDate
    {
        get { return DateTimeOffset.FromUnixTimeMilliseconds(ServerMilliseconds).LocalDateTime; }
    }

    public static string Format(DateTime date, string format)
    {
        return date.ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Formats a duration in milliseconds (negative counts as 0), e.g. "mm:ss".
    /// </summary>
    public static string Format(long milliseconds, string format)
    {
        return new DateTime(0).AddMilliseconds(Math.Max(milliseconds, 0)).ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Remaining time as "HH:mm:ss", with the days in front when there are any ("2d 03:04:05");
    /// negative counts as 0.
    /// </summary>
    public static string FormatCountdown(long milliseconds)
    {
        TimeSpan span = TimeSpan.FromMilliseconds(Math.Max(milliseconds, 0));
        string time = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
        return span.Days > 0 ? span.Days + "d " + time : time;
    }
}
