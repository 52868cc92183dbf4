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

    private static Material _greyMaterial;

    public virtual void GreyImage(Image image)
    {
        // One grey material is made on first use and shared by every call. UnGreyImage drops it
        // from the image by setting the material back to null.
        if (_greyMaterial == null)
        {
            _greyMaterial = new Material(Shader.Find("UI/ImageGrey"));
        }
        image.material = _greyMaterial;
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
