/*
 * Each update chooses a sprite prefix from the amount's sign and the attackUp level, then
 * SetAmount spreads the absolute value's digits over up to three Image slots, each resized to its
 * sprite. The two-argument UpdateValue sets offsetY for non-positive amounts, while the
 * three-argument one scales the whole transform instead.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a one- to three-digit floating number built from digit sprites. offsetY is the vertical
/// offset for the damage style.
/// </summary>
public class HPFont : CustomComponent
{
    public float offsetY { get; private set; }

    private Image _imageA;
    private Image _imageB;
    private Image _imageC;

    protected override void InitComponent()
    {
        _imageA = uiComponents.images[0];
        _imageB = uiComponents.images[1];
        _imageC = uiComponents.images[2];
    }

    /// <summary>
    /// Positive amounts use fbn_ and leave offsetY unchanged. Other amounts pick the prefix and
    /// offsetY from attackUp -1, 0 or 1; any other attackUp value is logged and keeps fbm_ with the
    /// old offsetY.
    /// </summary>
    public void UpdateValue(int amount, int attackUp)
    {
        if (amount > 0)
        {
            SetAmount(amount, "fbn_");
        }
        else
        {
            string prefix = "fbm_";
            switch (attackUp)
            {
                case -1:
                    prefix = "fbb_";
                    offsetY = 190;
                    break;
                case 0:
                    prefix = "fbm_";
                    offsetY = 129;
                    break;
                case 1:
                    prefix = "fbs_";
                    offsetY = 104;
                    break;
                default:
                    Log.Debug("Error");
                    break;
            }

            SetAmount(amount, prefix);
        }
    }

    public void UpdateValue(int amount, int attackUp, bool isUlt)
    {
        if (amount > 0)
        {
            // The positive path never touches localScale, so a scale left by an earlier
            // non-positive update stays in place.
            SetUpHP(amount);
        }
        else
        {
            SetDownHP(amount, attackUp, isUlt);
        }
    }

    private void SetUpHP(int amount)
    {
        SetAmount(amount, "fmn_");
    }

    private void SetDownHP(int amount, int attackUp, bool isUlt)
    {
        float scaleValue = 1f;

        // For ultimates, attackUp -1 and 0 give scale 1 and 1 gives 0.8. Otherwise -1, 0 and 1
        // give 1, 0.8 and 0.6. An unknown attackUp is logged and keeps scale 1.
        if (isUlt)
        {
            switch (attackUp)
            {
                case -1:
                case 0:
                    scaleValue = 1f;
                    break;
                case 1:
                    scaleValue = 0.8f;
                    break;
                default:
                    Log.Debug("SetDownHp Error");
                    break;
            }
        }
        else
        {
            switch (attackUp)
            {
                case -1:
                    scaleValue = 1f;
                    break;
                case 0:
                    scaleValue = 0.8f;
                    break;
                case 1:
                    scaleValue = 0.6f;
                    break;
                default:
                    Log.Debug("SetDownHp Error");
                    break;
            }
        }

        SetAmount(amount, "font_c_");

        SetScale(scaleValue);
    }


    private void SetScale(float scaleValue)
    {
        this.transform.localScale = Vector3.one * scaleValue;
    }

    private void SetAmount(int amount, string prefix)
    {
        // Works on the absolute value, so -7 and 7 draw the same digit. There are only three
        // slots, so 1234 puts 1234/100 = 12 in the first slot, giving a sprite name that ends in
        // 12.
        amount = Mathf.Abs(amount);
        if (amount < 10)
        {
            SetSprite(_imageA, prefix + amount);
            _imageA.gameObject.SetActive(true);
            _imageB.gameObject.SetActive(false);
            _imageC.gameObject.SetActive(false);
        }
        else if (amount < 100)
        {
            // Two digits are split into tens and ones, so 47 becomes 4 and 7; with three digits,
            // 305 becomes 3, 0 and 5.
            int valueA = amount / 10;
            int valueB = amount - valueA * 10;
            SetSprite(_imageA, prefix + valueA);
            SetSprite(_imageB, prefix + valueB);
            _imageA.gameObject.SetActive(true);
            _imageB.gameObject.SetActive(true);
            _imageC.gameObject.SetActive(false);
        }
        else
        {
            int valueA = amount / 100;
            int valueB = amount / 10 % 10;
            int valueC = amount % 10;
            SetSprite(_imageA, prefix + valueA);
            SetSprite(_imageB, prefix + valueB);
            SetSprite(_imageC, prefix + valueC);
            _imageA.gameObject.SetActive(true);
            _imageB.gameObject.SetActive(true);
            _imageC.gameObject.SetActive(true);
        }
    }

    public void SetPosition(Vector3 position)
    {
        this.transform.localPosition = position;
    }

    private static void SetSprite(Image image, string source)
    {
        // Passes SetNativeSize as the load callback, so each digit image takes the size of its own
        // sprite.
        UIUtils.SetOnceSprite(image, source, image.SetNativeSize);
    }
}
