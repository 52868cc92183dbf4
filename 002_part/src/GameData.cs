/*
 * Holds session-wide state as static properties: the login token, the initial data bean with its
 * actor, and the user init data kept in PlayerPrefs as JSON. Setting initialBean also records the
 * offset between the server clock and the local clock.
 */
using UnityEngine;

public static class GameData
{
    public static string token { get; set; }

    public static long dtTime { get; set; }

    private static InitialBean _initialBean;

    public static InitialBean initialBean
    {
        get
        {
            return _initialBean;
        }
        set
        {
            _initialBean = value;

            if (_initialBean != null)
            {
                // For example, server time 5000 and local time 4200 give dtTime 800, so server
                // time is local time plus dtTime.
                dtTime = _initialBean.systemTime - TimeUtil.Milliseconds;
            }
        }
    }

	public static Actor actor { get { return initialBean == null ? null : initialBean.actor; } }

    public static MSServer currentServer { get { return JSON.Decode<MSGameUserInitData>(PlayerPrefs.GetString("msGameUserInitData")).GetLastPlayer().server; } }
    public static MSGameUserInitData msGameUserInitData {
        get
        {
            // Each read decodes a new object from the stored string, so changes to the returned
            // object last only when it is assigned back.
            return JSON.Decode<MSGameUserInitData>(PlayerPrefs.GetString("msGameUserInitData"));
        }
        set
        {
            if (value == null)
            {
                PlayerPrefs.DeleteKey("msGameUserInitData");
            }
            else
            {
                PlayerPrefs.SetString("msGameUserInitData", JSON.Encode(value));
            }
        }
    }

    public static bool GuideEnable
    {
        get
        {
            // The actor's status is a JSON string. When it is empty, or decodes to null, a default
            // ActorStatus is used. The guide counts as enabled unless guideIndex is -1.
            ActorStatus status = !string.IsNullOrEmpty(GameData.actor.status) ? JSON.Decode<ActorStatus>(GameData.actor.status) : new ActorStatus();
            if (status == null)
            {
                status = new ActorStatus();
            }
            return status.guideIndex != -1;
        }
    }
}
