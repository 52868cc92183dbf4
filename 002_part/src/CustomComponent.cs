/*
 * Base class for UI widgets whose child references live in a UIComponents on the same GameObject.
 * Initialize fetches that component and calls InitComponent, which subclasses override to pick
 * their slots by index. Unload empties every slot array and destroys the UIComponents.
 */
using UnityEngine;

public class CustomComponent : MonoBehaviour, ICustomComponent
{
    protected UIComponents uiComponents;

    /// <summary>
    /// Once a UIComponents has been found, later calls skip both the lookup and InitComponent and
    /// just return this.
    /// </summary>
    public virtual CustomComponent Initialize()
    {
        if (uiComponents == null)
        {
            uiComponents = GetComponent<UIComponents>();
            InitComponent();
        }

        return this;
    }

    protected virtual void InitComponent()
    {
    }

    public virtual void Clean()
    {
    }

    public virtual void Unload()
    {
        System.Array.Clear(uiComponents.buttons, 0, uiComponents.buttons.Length);
        System.Array.Clear(uiComponents.texts, 0, uiComponents.texts.Length);
        System.Array.Clear(uiComponents.images, 0, uiComponents.images.Length);
        System.Array.Clear(uiComponents.toggles, 0, uiComponents.toggles.Length);
        System.Array.Clear(uiComponents.sliders, 0, uiComponents.sliders.Length);
        System.Array.Clear(uiComponents.inputs, 0, uiComponents.inputs.Length);
        System.Array.Clear(uiComponents.scrollRects, 0, uiComponents.scrollRects.Length);
        System.Array.Clear(uiComponents.objs, 0, uiComponents.objs.Length);
        Object.DestroyImmediate(uiComponents, true);
        uiComponents = null;
    }
}
public class EffectProProperty{
	public int data;
}
