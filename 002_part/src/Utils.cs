using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Small general helpers: timers (kept by Game.TimerManager), null-safe calls, collections, MD5.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Runs action once after seconds of game time; returns the id for ClearTimeout.
    /// </summary>
    public static long SetTimeout(Action action, float seconds)
    {
        return Game.TimerManager.SetTimeout(action, seconds);
    }

    public static void ClearTimeout(long id)
    {
        Game.TimerManager.ClearTimeout(id);
    }

    /// <summary>
    /// Runs action every seconds of game time until ClearInterval; returns its id.
    /// </summary>
    public static long SetInterval(Action action, float seconds)
    {
        return Game.TimerManager.SetInterval(action, seconds);
    }

    public static void ClearInterval(long id)
    {
        Game.TimerManager.ClearInterval(id);
    }

    public static void SafeInvoke(Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    public static void SafeInvoke<T>(Action<T> action, T arg)
    {
        if (action != null)
        {
            action(arg);
        }
    }

    /// <summary>
    /// True for null or an empty collection.
    /// </summary>
    public static bool IsEmpty<T>(ICollection<T> collection)
    {
        return collection == null || collection.Count == 0;
    }

    /// <summary>
    /// True for null or empty text.
    /// </summary>
    public static bool IsEmpty(string text)
    {
        return string.IsNullOrEmpty(text);
    }

    /// <summary>
    /// Copies every entry of source into target, replacing entries with the same key.
    /// </summary>
    public static void ConcatDictionary(Dictionary<string, string> target, Dictionary<string, string> source)
    {
        foreach (KeyValuePair<string, string> pair in source)
        {
            target[pair.Key] = pair.Value;
        }
    }

    /// <summary>
    /// Hex MD5 digest of the UTF-8 bytes of text, in lower case unless upperCase.
    /// </summary>
    public static string MD5(string text, bool upperCase)
    {
        byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text));
        StringBuilder builder = new StringBuilder();
        foreach (byte b in hash)
        {
            builder.Append(b.ToString(upperCase ? "X2" : "x2"));
        }
        return builder.ToString();
    }

    public static List<R> Map<T, R>(IEnumerable<T> source, Func<T, R> transform)
    {
        List<R> list = new List<R>();
        foreach (T item in source)
        {
            list.Add(transform(item));
        }
        return list;
    }

    /// <summary>
    /// Like Map, with the index of each item.
    /// </summary>
    public static List<R> Map<T, R>(IEnumerable<T> source, Func<T, int, R> transform)
    {
        List<R> list = new List<R>();
        int index = 0;
        foreach (T item in source)
        {
            list.Add(transform(item, index++));
        }
        return list;
    }

    /// <summary>
    /// Maps the values of a dictionary.
    /// </summary>
    public static List<R> Map<K, V, R>(IDictionary<K, V> source, Func<V, R> transform)
    {
        return Map(source.Values, transform);
    }
}
