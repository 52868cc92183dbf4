/*
 * Shows one grid cell's highlight. Each Show method sets the image's alpha at once through a
 * zero-length fade and, for most of them, a colored sprite. Hide applies SetLucidSprite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tile : CustomComponent
{
    private Image _tileImage;

    protected override void InitComponent()
    {
        base.InitComponent();
        _tileImage = uiComponents.images[0];
    }

    public void ShowReachableTile()
    {
        _tileImage.DOFade(0.5f, 0);
        UIUtils.SetOnceSprite(_tileImage, "tile_blue");
    }

    public void ShowHittableTile()
    {
        _tileImage.DOFade(0.5f, 0);
        UIUtils.SetOnceSprite(_tileImage, "tile_red");
    }

    public void ShowAttackerTile()
    {
        // Only the alpha changes, so the tile keeps whatever sprite an earlier Show call set; the
        // defender and support methods behave the same way.
        _tileImage.DOFade(1f, 0);
    }

    public void ShowDefenderTile()
    {
        _tileImage.DOFade(1f, 0);
    }

    public void ShowSwapTile()
    {
        _tileImage.DOFade(0.5f, 0);
        UIUtils.SetOnceSprite(_tileImage, "tile_green");
    }

    public void ShowStuntableTile()
    {
        _tileImage.DOFade(0.5f, 0);
        UIUtils.SetOnceSprite(_tileImage, "tile_green");
    }

    public void ShowReachableExTile(float alpha = 1f)
    {
        _tileImage.DOFade(alpha, 0);
        UIUtils.SetOnceSprite(_tileImage, "tile_blue");
    }

    public void ShowSupportTile()
    {
        _tileImage.DOFade(1f, 0);
    }

    public virtual void Hide()
    {
        UIUtils.SetLucidSprite(_tileImage);
    }
}
