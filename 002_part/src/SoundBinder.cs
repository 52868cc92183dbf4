using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which sound a click on an object plays: the one bound to it, else DEFAULT_CLICK_SOUND.
/// </summary>
public class SoundBinder
{
    public const string DEFAULT_CLICK_SOUND = "ui_click";

    private readonly Dictionary<GameObject, string> _clickSounds = new Dictionary<GameObject, string>();

    public void BindGameObjectClickSound(GameObject go, string sound)
    {
        _clickSounds[go] = sound;
    }

    public void UnbindGameObjectAllSounds(GameObject go)
    {
        _clickSounds.Remove(go);
    }

    public string GetClickSound(GameObject go)
    {
        string sound;
        return _clickSounds.TryGetValue(go, out sound) ? sound : DEFAULT_CLICK_SOUND;
    }
}
