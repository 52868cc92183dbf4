using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker under one role (or one swap spot) of the battle grid, cloned by PositionMap.
/// uiComponents: images[0] background (state marker), images[1] swap marker, objs[0] touch hint
/// shown on swap spots that wait for a tap.
/// Background states: -1 none, 1 can act, 2 support target, 3 attack target, 5 selected,
/// 6 can act with its stunt ready.
/// </summary>
public class PositionTile : CustomComponent
{
    private Image _background;
    private Image _swapImage;
    private GameObject _touchHint;

    protected override void InitComponent()
    {
        base.InitComponent();
        _background = uiComponents.images[0];
        _swapImage = uiComponents.images[1];
        _touchHint = uiComponents.objs[0];
        _swapImage.gameObject.SetActive(false);
        _touchHint.SetActive(false);
    }

    public void UpdateBackground(int state)
    {
        if (state == GameConstant.ROLE_STATE_NULL)
        {
            UIUtils.SetLucidSprite(_background);
            return;
        }
        UIUtils.SetSprite(_background, "position_tile_" + state);
    }

    public void SetPosition(Vector5 point)
    {
        transform.localPosition = CombatUtils.TilePointToLocalPoint(point.x, point.y);
    }

    /// <summary>
    /// Swap marker of the given kind ("Support" for a free spot, "Player" for the picked one).
    /// </summary>
    public void Show(string type, bool isTouch)
    {
        UIUtils.SetSprite(_swapImage, "position_swap_" + type.ToLower());
        _swapImage.gameObject.SetActive(true);
        _touchHint.SetActive(isTouch);
    }

    public void Hide()
    {
        _swapImage.gameObject.SetActive(false);
        _touchHint.SetActive(false);
    }

    /// <summary>
    /// The picked swap spot grows a little until UnSwing puts it back.
    /// </summary>
    public void Swing()
    {
        transform.DOKill();
        transform.DOScale(1.15f, 0.2f);
    }

    public void UnSwing()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
    }
}
