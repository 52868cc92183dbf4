using DG.Tweening;
using SRF;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Base for interface parts. Initialize runs only once per instance, because uiComponents being set
/// marks it as done.
/// </summary>
public class CustormComponent : MonoBehaviour
{
    protected UIComponents uiComponents;

    public virtual void Initialize()
    {
        if (uiComponents != null)
        {
            return;
        }
        uiComponents = GetComponent<UIComponents>();

        InitComponent();
    }

    protected virtual void InitComponent()
    {
    
    }

    public virtual void GreyImage(Image image)
    {
        // The one grey material shared by UIUtils.GreyImage. UnGreyImage drops it from the image by
        // setting the material back to null.
        UIUtils.GreyImage(image);
    }

    public virtual void UnGreyImage(Image image)
    {
        image.material = null;
    }

    protected void FlipImage(Image image)
    {
        if (image == null)
        {
            return;
        }

        Vector3 v = image.transform.localScale;
        // Forces x negative, so calling this again leaves the image mirrored rather than flipping
        // it back.
        image.transform.localScale = new Vector3(-Mathf.Abs(v.x), v.y, v.z);
    }
}
