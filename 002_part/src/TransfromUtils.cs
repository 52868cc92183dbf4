using UnityEngine;

public static class TransfromUtils
{
    /// <summary>
    /// Puts go and all its descendants on the named layer.
    /// </summary>
    public static void SetTransformLayer(GameObject go, string layer)
    {
        UIUtils.SetTransformLayer(go, layer, true);
    }
}
