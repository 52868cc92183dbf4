using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The current language (kept in PlayerPrefs; the first of the list until one is chosen) and its
/// text table StreamingAssets/lang/&lt;language&gt;.csv (columns key,text), read when the manager is
/// made. A new language takes effect when the game restarts.
/// </summary>
public class LanguageManager
{
    private const string PREFS_KEY_LANGUAGE = "LANGUAGE";

    private readonly LanguageConfig _config = new LanguageConfig();
    private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

    public LanguageManager()
    {
        new CsvBaseLoader().ReadCsv<Language>(Path.Combine(Application.streamingAssetsPath, "data", "language.csv"),
            new Dictionary<string, CsvColumn>(), item => _config.languages.Add(item));
        new CsvBaseLoader().ReadCsv<Dictionary<string, string>>(Path.Combine(Application.streamingAssetsPath, "lang", language + ".csv"),
            new Dictionary<string, CsvColumn>(), row => _texts[row["key"]] = row["text"]);
    }

    public LanguageConfig config
    {
        get { return _config; }
    }

    /// <summary>
    /// Code of the current language; setting it stores the choice.
    /// </summary>
    public string language
    {
        get
        {
            string code = PlayerPrefs.GetString(PREFS_KEY_LANGUAGE);
            return string.IsNullOrEmpty(code) ? _config.languages[0].language : code;
        }
        set
        {
            PlayerPrefs.SetString(PREFS_KEY_LANGUAGE, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Display name of the current language.
    /// </summary>
    public string name
    {
        get
        {
            string code = language;
            Language found = _config.languages.Find(l => l.language == code);
            return found == null ? code : found.name;
        }
    }

    /// <summary>
    /// The text of key in the current language's table, or null when the table has no such key.
    /// </summary>
    public string GetText(string key)
    {
        string text;
        return _texts.TryGetValue(key, out text) ? text : null;
    }
}
