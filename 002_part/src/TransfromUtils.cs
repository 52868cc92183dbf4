using UnityEngine;

public static class TransfromUtils
{
    /// <summary>
    /// Puts go and all its descendants on the named layer.
    /// </summary>
    public static void SetTransforLayer(GameObject go, string layer)
    {
        UIUtils.SetTransforLayer(go, layer, true);
    }
}
