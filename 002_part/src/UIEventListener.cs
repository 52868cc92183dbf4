using UnityEngine;

/// <summary>
/// The click listener of a GameObject: the same component as UIEventTrigger.
/// </summary>
public static class UIEventListener
{
    public static UIEventTrigger Get(GameObject go)
    {
        return UIEventTrigger.Get(go);
    }
}
