/*
 * Reads device identifiers: the IMEI through the Android phone service, and the advertising
 * identifier through an Apple platform helper.
 */
using UnityEngine;

public static class PlatformUtils
{
    public static string GetIMEI()
    {
        var telephonyManager = Game.activity.Call<AndroidJavaObject>("getSystemService", "phone");
        return telephonyManager.Call<string>("getDeviceId");
    }

    public static string GetIDFA()
    {
        return NorrorixApple.GetIDFA();
    }
}
