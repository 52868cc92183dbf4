using System.Collections.Generic;

/// <summary>
/// The languages the game offers, in table order.
/// </summary>
public class LanguageConfig
{
    public List<Language> languages = new List<Language>();
}
