using UnityEngine;

/// <summary>
/// Where UIText looks up its styles and fonts (TextStyleFactory).
/// </summary>
public interface IGetTextStyle
{
    ITextStyle GetStyle(string name);
    Font GetFont(int fontId);
}
