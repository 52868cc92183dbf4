using System;

/// <summary>
/// Names the prefab of a view class. Metadata only: ViewManager reads the view's UI_RES_NAME field.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class UIResAttribute : Attribute
{
    public UIResAttribute(string resName)
    {
        this.resName = resName;
    }

    public string resName { get; private set; }
}
