/*
 * Shows one promotion tile: the price text, a background sprite loaded from the product's image
 * URL, and a countdown to the product's end time. UpdateItem stores the product and restarts a
 * once-per-second tick that rewrites the countdown. When the end time passes, the tick stops
 * itself and sends the actor a shop-dashboard-changed notification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PromotionItem:CustomComponent
{
    private UIButton _uiButton;

    private long _endTime;

    public PromotionProduct promotionProduct;

    private UnityEngine.UI.Image _bgImage;

    private UIText _endTimeText;

    private UIText _priceText;

    protected override void InitComponent()
    {
        base.InitComponent();
        _bgImage=uiComponents.images[0];
        _endTimeText = uiComponents.texts[0] as UIText;
        _priceText=uiComponents.texts[1] as UIText;
        _uiButton = GetComponent<UIButton>();
        _uiButton.touchedScale = 1.03f;
    }
    public void UpdateItem(PromotionProduct promotion)
    {
        // _endTime must be stored before RefreshTime runs, because RefreshTimeItem reads it on its
        // first call.
        _endTime = promotion.endTime;
        promotionProduct = promotion;
        _priceText.text=promotion.displayText;
        RefreshTime();
        RefreshBGImage();
    }

    private  void RefreshBGImage()
    {
        Dictionary<string,string> arg=new Dictionary<string,string>();
            arg.Add("language",Game.LanguageManager.language);
            var url=promotionProduct.imageUrl;
            try
            {
                // The sprite is assigned later in a callback, so this catch covers only exceptions
                // that GetSpriteByURL throws while it is being called.
                UIUtils.GetSpriteByURL(url, delegate (Sprite sprite) { _bgImage.sprite = sprite; });
                
            }
            catch (Exception e)
            {
                Log.Error(e);
                Log.Debug("image URL is "+url);
            }
    }

    private void RefreshTime()
    {
        // The first update runs right away so the label is correct before the first tick. Stopping
        // before registering means that calling UpdateItem again does not register RefreshTimeItem
        // twice.
        RefreshTimeItem();
        TickUtil.StopPerSecondTick(RefreshTimeItem);
        TickUtil.TickPerSecond(RefreshTimeItem);
    }

    private void RefreshTimeItem()
    {
        long timeLeft = 0;
       
            // _endTime is compared with TimeUtil.ServerMilliseconds, so it must be in the same
            // millisecond unit.
            timeLeft = _endTime - TimeUtil.ServerMilliseconds;
            if (timeLeft <= 0)
            {
                // An expired product is clamped to zero so the label shows a zero countdown. The
                // notification fires once and the tick is removed, so it does not repeat every
                // second.
                timeLeft = 0;
                GameData.actor.Notify("ACTOR_SHOP_DASHBOARD_CHANGED", null);
                TickUtil.StopPerSecondTick(RefreshTimeItem);
            }

            string timeDesc = TimeUtil.FormatCountdown(timeLeft);
            _endTimeText.text = Game.LOC_TEXT("SPECIAL_STORY_TEXT_02", timeDesc);
    }
}
