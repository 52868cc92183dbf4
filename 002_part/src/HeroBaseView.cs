using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab panel of the hero screen (formation, upgrade, advance, merge, evolution): a plain
/// object over the panel's UIComponents, shown and hidden by MainHeroView. The tab button bound to
/// it is not interactable while its panel is shown.
/// </summary>
public class HeroBaseView
{
    public UIComponents uiComponents;

    public HeroViewType heroViewType;

    private UIButton _tabButton;

    public HeroBaseView(UIComponents uiComponents)
    {
        this.uiComponents = uiComponents;
        uiComponents.gameObject.SetActive(false);
    }

    public void BindButton(UIButton button)
    {
        _tabButton = button;
    }

    public virtual void Show()
    {
        uiComponents.gameObject.SetActive(true);
        if (_tabButton != null)
        {
            _tabButton.interactable = false;
        }
    }

    public virtual void Hide()
    {
        uiComponents.gameObject.SetActive(false);
        if (_tabButton != null)
        {
            _tabButton.interactable = true;
        }
    }

    /// <summary>
    /// The screen the tab panels belong to; its hero list and info panel follow the panels.
    /// </summary>
    protected MainHeroView mainHeroView
    {
        get { return Game.ViewManager.GetView<MainHeroView>(); }
    }

    /// <summary>
    /// Same greyed state as HeroUpgradeView's upgrade button: the trigger is switched off with the
    /// look.
    /// </summary>
    protected static void SetButtonEnabled(UIButton button, bool enabled)
    {
        UIEventTrigger trigger = button.GetComponent<UIEventTrigger>();
        if (trigger != null)
        {
            trigger.enabled = enabled;
        }
        foreach (MaskableGraphic graphic in button.GetComponentsInChildren<MaskableGraphic>(true))
        {
            if (enabled)
            {
                UIUtils.UnGreyImage(graphic);
            }
            else
            {
                UIUtils.DarkImage(graphic);
            }
        }
    }
}
