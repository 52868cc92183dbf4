using UnityEngine;

/// <summary>
/// Background music and sound effects: the music and sound switches (kept in PlayerPrefs), the
/// current music and its volume. This machine has no audio output, so nothing is heard.
/// </summary>
public class SoundManager
{
    private const string PREFS_KEY_BGM_OPEN = "SOUND_BGM_OPEN";
    private const string PREFS_KEY_SOUND_FX_OPEN = "SOUND_FX_OPEN";
    public const float DEFAULT_BGM_VOLUME = 0.35f;

    private readonly SoundBinder _binder = new SoundBinder();

    public SoundManager()
    {
        bgmVolume = DEFAULT_BGM_VOLUME;
    }

    public SoundBinder Binder
    {
        get { return _binder; }
    }

    public bool IsBGMOpen
    {
        get { return PlayerPrefs.GetInt(PREFS_KEY_BGM_OPEN, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(PREFS_KEY_BGM_OPEN, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool IsSoundFxOpen
    {
        get { return PlayerPrefs.GetInt(PREFS_KEY_SOUND_FX_OPEN, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(PREFS_KEY_SOUND_FX_OPEN, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The music that is on (heard while IsBGMOpen), or null.
    /// </summary>
    public string bgmName { get; private set; }

    public bool bgmLoop { get; private set; }

    public float bgmVolume { get; private set; }

    /// <summary>
    /// Switches the music to name (fading in over fadeTime seconds); the same music goes on
    /// playing.
    /// </summary>
    public void PlayBGM(string name, bool loop = true, float fadeTime = 1f)
    {
        if (bgmName == name)
        {
            return;
        }
        bgmName = name;
        bgmLoop = loop;
    }

    /// <summary>
    /// Stops the music if name is the one on.
    /// </summary>
    public void StopBGM(string name)
    {
        if (bgmName == name)
        {
            bgmName = null;
        }
    }

    public void SetBGMVolume(float volume)
    {
        bgmVolume = volume;
    }

    /// <summary>
    /// Plays a one-shot effect when sound effects are on.
    /// </summary>
    public void PlaySound(string name)
    {
        if (!IsSoundFxOpen)
        {
            return;
        }
        Log.Debug("PlaySound", name);
    }
}
