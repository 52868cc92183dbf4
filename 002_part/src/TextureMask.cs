using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cuts an image to the mask shape (the head frame) through the mask material; applied once the
/// image's sprite is in.
/// </summary>
public class TextureMask : MonoBehaviour
{
    private const string SHADER_TEXTURE_MASK = "UI/TextureMask";

    public void SetImage(Image image)
    {
        image.material = new Material(Shader.Find(SHADER_TEXTURE_MASK));
    }
}
