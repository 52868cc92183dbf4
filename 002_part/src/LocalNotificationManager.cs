using UnityEngine;

/// <summary>
/// Schedules the device's local notifications while the game runs; it lives on eventGo (made on
/// first use). This machine has no notification service, so nothing is scheduled.
/// </summary>
public class LocalNotificationManager : MonoBehaviour
{
    private static GameObject _eventGo;

    public static GameObject eventGo
    {
        get
        {
            if (_eventGo == null)
            {
                _eventGo = new GameObject("LocalNotificationEventGo");
            }
            return _eventGo;
        }
    }
}
