using UnityEngine;

/// <summary>
/// A text style's values; TextStyle fills them from the style table.
/// </summary>
public class UITextStyle : ITextStyle
{
    public Color color { get; set; }
    public Color strokeColor { get; set; }
    public int fontSize { get; set; }
    public int fontId { get; set; }
    public Vector2 shadowEffectDistance { get; set; }
    public Vector2 strokeEffectDistance { get; set; }
}
