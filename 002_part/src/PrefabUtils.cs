using System;
using UnityEngine;

/// <summary>
/// New instances of the prefabs GameObjectFactory keeps, by name.
/// </summary>
public static class PrefabUtils
{
    /// <summary>
    /// A new instance (a root of the scene), or null when no such prefab is kept.
    /// </summary>
    public static GameObject GetGameObject(string name)
    {
        GameObject go = Game.GameObjectFactory.GetGameObject(name);
        if (go == null)
        {
            Log.Error("Prefab not found:", name);
        }
        return go;
    }

    /// <summary>
    /// Calls back with a new instance (at once: the prefab is already kept).
    /// </summary>
    public static void GetGameObjectAsync(string name, Action<GameObject> callback)
    {
        callback(GetGameObject(name));
    }

    /// <summary>
    /// A new instance with its T (added when the prefab has none); the caller initializes it.
    /// </summary>
    public static T Instantiate<T>(string name) where T : Component
    {
        GameObject go = GetGameObject(name);
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
