using UnityEngine;

/// <summary>
/// The game's services, made once by GameMain at start (again after a restart), and the texts of
/// the current language.
/// </summary>
public static class Game
{
    public static ViewManager ViewManager { get; internal set; }

    public static ViewModelManager ViewModelManager { get; internal set; }

    public static SoundManager SoundManager { get; internal set; }

    public static HttpManager HttpManager { get; internal set; }

    public static AssetBundleManager AssetBundleManager { get; internal set; }

    public static AssetManager AssetManager { get; internal set; }

    public static TipsManager TipsManager { get; internal set; }

    public static LanguageManager LanguageManager { get; internal set; }

    public static TimerManager TimerManager { get; internal set; }

    /// <summary>
    /// The entry behaviour (GameMain): runs the coroutines and receives the pointer-down event.
    /// </summary>
    public static MonoBehaviour Mono { get; internal set; }

    public static TPSDK sdk { get; internal set; }

    /// <summary>
    /// The Android activity, through which the native SDK is called.
    /// </summary>
    public static AndroidJavaObject activity { get; internal set; }

    public static gameObjectFactory.GameObjectFactory GameObjectFactory
    {
        get { return gameObjectFactory.GameObjectFactory.Instance; }
    }

    /// <summary>
    /// The text of key in the current language, string.Format-ed with args; the key itself when
    /// the table has no such text.
    /// </summary>
    public static string LOC_TEXT(string key, params object[] args)
    {
        return Localize(key, args, false);
    }

    /// <summary>
    /// Like LOC_TEXT, with the "\n" escapes of the text turned into line breaks.
    /// </summary>
    public static string LOC_TEXT_N(string key, params object[] args)
    {
        return Localize(key, args, true);
    }

    /// <summary>
    /// Quits the application.
    /// </summary>
    public static void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Tears the running game down and starts it again (new language, new resources). It happens
    /// at the next frames, not inside this call.
    /// </summary>
    public static void Restart()
    {
        ((GameMain)Mono).Restart();
    }

    private static string Localize(string key, object[] args, bool lineBreaks)
    {
        string text = LanguageManager.GetText(key);
        if (text == null)
        {
            return key;
        }
        if (lineBreaks)
        {
            text = text.Replace("\\n", "\n");
        }
        // Without arguments the placeholders of the text are left out ("Lv.{0}" gives "Lv.").
        return args == null || args.Length == 0 ? System.Text.RegularExpressions.Regex.Replace(text, @"\{\d+\}", "") : string.Format(text, args);
    }
}
