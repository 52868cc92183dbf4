using UnityEngine;

/// <summary>
/// Read side of a text style, as UIText applies it.
/// </summary>
public interface ITextStyle
{
    Color color { get; }
    Color strokeColor { get; }
    int fontSize { get; }
    int fontId { get; }
    Vector2 shadowEffectDistance { get; }
    Vector2 strokeEffectDistance { get; }
}
