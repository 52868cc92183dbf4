/*
 * A lazily created shared instance maps style names to styles and font ids to fonts. SetStyles and
 * SetFonts must run before the lookups, which read those dictionaries directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextStyleFactory : IGetTextStyle {
  public static readonly Font SYSTEM_FONT = Resources.GetBuiltinResource<Font>("Arial.ttf");

  private Dictionary<int, Font> _fonts;
  private Dictionary<string, TextStyle> _styles;
  protected static TextStyleFactory _instance;

  public static TextStyleFactory GetInstance() {
    _instance = _instance ?? new TextStyleFactory();
    return _instance;
  }

  public void SetStyles(Dictionary<string, TextStyle> styles) {
    _styles = styles;
  }

  public void SetFonts(Dictionary<int, Font> fontMapping) {
    _fonts = fontMapping;
  }


  public ITextStyle GetStyle(string name) {
    TextStyle style;
    // An unknown name gives null rather than a default style.
    return !_styles.TryGetValue(name, out style) ? null : style;
  }

  public Font GetFont(int fontId) {
    Font font;
    // Unknown ids fall back to the built-in Arial font, never null.
    return _fonts.TryGetValue(fontId, out font) ? font : SYSTEM_FONT;
  }
}
