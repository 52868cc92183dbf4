/*
 * Sets a text style's properties one at a time from a key name and value, so a loader can fill it
 * by name, and ignores unknown keys. Colour strings are converted with ColorUtils.HexToColor and
 * cached in a dictionary shared by every instance, so each distinct string is converted only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextStyle : UITextStyle, IModel {
  static readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
  public string code { get; set; }

  /// <summary>
  /// Reads "x|y" into a vector, e.g. "2|-1" gives (2, -1). Null, empty or one-token input gives
  /// zero, and tokens after the second are ignored.
  /// </summary>
  static Vector2 Vector2FromString(string str) {
    if (string.IsNullOrEmpty(str)) return Vector2.zero;
    string[] tokens = str.Split('|');
    return tokens.Length > 1 ? new Vector2(float.Parse(tokens[0]), float.Parse(tokens[1])) : Vector2.zero;
  }

  public void SetValueForKey(string key, object val) {
    switch (key) {
      case "code":
        code = val.ToString();
        break;
      case "fontId":
        // The value must be a boxed int; any other numeric type makes the cast throw.
        fontId = (int)val;
        break;
      case "fontSize":
        fontSize = (int)val;
        break;
      case "color":
        Color c;
        var colorStr = val.ToString();
        if (colors.TryGetValue(colorStr, out c)) {
          color = c;
        } else {
          color = ColorUtils.HexToColor(colorStr);
          // The cache key is the raw string, so differently written spellings of one colour get
          // separate entries.
          colors[colorStr] = color;
        }
        break;
      case "strokeColor":
        Color sc;
        var strokeColorStr = val.ToString();
        if (colors.TryGetValue(strokeColorStr, out sc)) {
          strokeColor = sc;
        } else {
          strokeColor = ColorUtils.HexToColor(strokeColorStr);
          colors[strokeColorStr] = strokeColor;
        }
        break;
      case "strokeEffectDistance":
        strokeEffectDistance = Vector2FromString(val.ToString());
        break;
      case "shadowEffectDistance":
        shadowEffectDistance = Vector2FromString(val.ToString());
        break;
      default:
        break;
    }
  }
}
