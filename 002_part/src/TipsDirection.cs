/// <summary>
/// Where a tooltip opens relative to the object it points at.
/// </summary>
public enum TipsDirection
{
    VERTICAL,
    HORIZONTAL
}
