using System;
using UnityEngine;

/// <summary>
/// Shows one floating tooltip view at a time, anchored at the object that was tapped; the next
/// pointer-down anywhere closes it (GameMain sends EVENT_MOUSE_DOWN, ViewManager calls RemoveTips).
/// </summary>
public class TipsManager
{
    /// <summary>
    /// What a tooltip view is shown with.
    /// </summary>
    public class TipsData
    {
        /// <summary>
        /// The object the tooltip points at.
        /// </summary>
        public GameObject trigger;

        /// <summary>
        /// What the tooltip shows (AttributeVO, a Tuple of texts, RoleWeapon, ...).
        /// </summary>
        public object data;

        public TipsDirection direction;

        /// <summary>
        /// Highlight the trigger with the clickBGName sprite behind it.
        /// </summary>
        public bool isShowClickObjBG;

        public string clickBGName;

        public TipsData()
        {
        }
    }

    private Action _closeTips;
    private int _shownFrame = -1;

    public void ShowTips<T>(TipsData data) where T : BaseView
    {
        CloseTips();
        Game.ViewManager.ShowView<T>(data, false, false);
        _closeTips = () => Game.ViewManager.CloseView<T>();
        _shownFrame = Time.frameCount;
    }

    /// <summary>
    /// Closes the open tooltip, except on the pointer-down of the tap that opened it (reported
    /// in the frame it opened or the next one).
    /// </summary>
    public void RemoveTips()
    {
        if (_closeTips == null || Time.frameCount <= _shownFrame + 1)
        {
            return;
        }
        CloseTips();
    }

    private void CloseTips()
    {
        Action close = _closeTips;
        _closeTips = null;
        if (close != null)
        {
            close();
        }
    }
}
