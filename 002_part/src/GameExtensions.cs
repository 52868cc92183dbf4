using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's own extension methods.
/// </summary>
public static class GameExtensions
{
    /// <summary>
    /// True for null or an empty collection.
    /// </summary>
    public static bool IsEmpty<T>(this ICollection<T> collection)
    {
        return Utils.IsEmpty(collection);
    }

    public static void Each<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (T item in source)
        {
            action(item);
        }
    }

    /// <summary>
    /// Calls action with arg unless action is null.
    /// </summary>
    public static void SafeInvoke<T>(this Action<T> action, T arg)
    {
        Utils.SafeInvoke(action, arg);
    }

    /// <summary>
    /// The value of key, or the default when there is none.
    /// </summary>
    public static V SafeGet<K, V>(this IDictionary<K, V> dictionary, K key)
    {
        V value;
        return dictionary.TryGetValue(key, out value) ? value : default(V);
    }

    public static void GreyImage(this MaskableGraphic graphic)
    {
        UIUtils.GreyImage(graphic);
    }

    public static void UnGreyImage(this MaskableGraphic graphic)
    {
        UIUtils.UnGreyImage(graphic);
    }

    public static void DarkImage(this MaskableGraphic graphic)
    {
        UIUtils.DarkImage(graphic);
    }

    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.rect.height;
    }

    /// <summary>
    /// ToString, or "null" for null.
    /// </summary>
    public static string ToSafeString(this object obj)
    {
        return obj == null ? "null" : obj.ToString();
    }
}
