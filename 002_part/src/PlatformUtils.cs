using UnityEngine;

public static class PlatformUtils
{
    /// <summary>
    /// Android only; this relies on Game.activity being a Java activity.
    /// </summary>
    public static string GetIMEI()
    {
        var obj = Game.activity.Call<AndroidJavaObject>("getSystemService", "phone");
        var imei = obj.Call<string>("getDeviceId");
        return imei;
    }

    public static string GetIDFA()
    {
        var idfa = NorrorixApple.GetIDFA();
        return idfa;
    }
}
