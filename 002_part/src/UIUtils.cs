using System;
using System.Collections.Generic;
using textureFactory;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sprites and materials of UI images. Sprites come from TextureFactory (looked up by name in the
/// loaded bundles); online images from OnlineFileUtils.
/// </summary>
public static class UIUtils
{
    private const string SHADER_GREY = "UI/ImageGrey";
    private const string SHADER_DARK = "UI/ImageDark";

    public static void SetSprite(Image image, string spriteName, bool setNativeSize = false, Action onLoaded = null)
    {
        GetSprite(spriteName, sprite =>
        {
            image.sprite = sprite;
            if (setNativeSize)
            {
                image.SetNativeSize();
            }
            if (onLoaded != null)
            {
                onLoaded();
            }
        });
    }

    public static void SetSprite(Image image, string spriteName, Action onLoaded)
    {
        SetSprite(image, spriteName, false, onLoaded);
    }

    /// <summary>
    /// For a single large image (background, portrait): loaded like SetSprite, shown at its
    /// native size.
    /// </summary>
    public static void SetOnceSprite(Image image, string spriteName, Action onLoaded = null)
    {
        SetSprite(image, spriteName, true, onLoaded);
    }

    /// <summary>
    /// For an image made from a standalone texture (backgrounds, goods icons).
    /// </summary>
    public static void SetTSSprite(Image image, string textureName)
    {
        SetSprite(image, textureName, false, null);
    }

    /// <summary>
    /// Drops the image's sprite, so it no longer holds it.
    /// </summary>
    public static void SetLucidSprite(Image image)
    {
        image.sprite = null;
    }

    private static Material _greyMaterial;
    private static Material _darkMaterial;

    /// <summary>
    /// One grey material (and one dark, below) is made on first use and shared by every call.
    /// </summary>
    public static void GreyImage(MaskableGraphic graphic)
    {
        if (_greyMaterial == null)
        {
            _greyMaterial = new Material(Shader.Find(SHADER_GREY));
        }
        graphic.material = _greyMaterial;
    }

    /// <summary>
    /// Back to the normal look (after GreyImage or DarkImage).
    /// </summary>
    public static void UnGreyImage(MaskableGraphic graphic)
    {
        graphic.material = null;
    }

    public static void DarkImage(MaskableGraphic graphic)
    {
        if (_darkMaterial == null)
        {
            _darkMaterial = new Material(Shader.Find(SHADER_DARK));
        }
        graphic.material = _darkMaterial;
    }

    public static void GetSprite(string spriteName, Action<Sprite> callback)
    {
        TextureFactory.Instance.GetTexture<Sprite>(spriteName, callback);
    }

    /// <summary>
    /// Calls back once with all the sprites, by name, in the order of the names.
    /// </summary>
    public static void GetSprites(IEnumerable<string> spriteNames, Action<Dictionary<string, Sprite>> callback)
    {
        List<string> names = new List<string>(spriteNames);
        Sprite[] loaded = new Sprite[names.Count];
        int count = 0;
        Action done = () =>
        {
            Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
            for (int i = 0; i < names.Count; i++)
            {
                sprites[names[i]] = loaded[i];
            }
            callback(sprites);
        };
        if (names.Count == 0)
        {
            done();
            return;
        }
        for (int i = 0; i < names.Count; i++)
        {
            int index = i;
            GetSprite(names[i], sprite =>
            {
                loaded[index] = sprite;
                count++;
                if (count == names.Count)
                {
                    done();
                }
            });
        }
    }

    /// <summary>
    /// An image from the web (null when it cannot be had).
    /// </summary>
    public static void GetSpriteByURL(string url, Action<Sprite> callback)
    {
        OnlineFileUtils.LoadSprite(url, callback);
    }

    /// <summary>
    /// Puts go (and with recursive all its descendants) on the named layer.
    /// </summary>
    public static void SetTransformLayer(GameObject go, string layer, bool recursive)
    {
        go.layer = LayerMask.NameToLayer(layer);
        if (recursive)
        {
            foreach (Transform child in go.transform)
            {
                SetTransformLayer(child.gameObject, layer, true);
            }
        }
    }
}
