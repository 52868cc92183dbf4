/*
 * A table cell for one chain challenge that shows its name and a status badge. Tapping it clears
 * every open view and opens the chapter list for the challenge it last displayed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChainChallengeItem : TableViewCell
{
    public UIComponents uiComponents;
    public UIText titleText;
    public UIText nameText;
    public UIText endTimeText;
    public Image bg;
    public Image heroImage;
    public Image nameBG;
    public Image tipImage;

    public ChainChallengeVO chainChallengeVO;

    public void InitComponent()
    {
        uiComponents = GetComponent<UIComponents>();
        nameText = uiComponents.texts[0] as UIText;
        bg = uiComponents.images[0];
        heroImage = uiComponents.images[1];
        nameBG = uiComponents.images[2];
        tipImage = uiComponents.images[3];

        // The handler reads chainChallengeVO at click time, so a reused cell opens whatever
        // UpdateItem stored last.
        UIEventTriggerInScrollRect.Get(this).onClick = (go) =>
        {
            Game.ViewManager.RemoveAllView(null);
            Game.ViewManager.ShowView<ChainChallengeChapterView>(chainChallengeVO, false, true);
        };
    }

    public void UpdateItem(ChainChallengeVO chainVO)
    {
        chainChallengeVO = chainVO;
        nameText.text = chainVO.name;
        SetStatus(chainVO.status);
    }

    public void SetStatus(int status)
    {
        // The badge is shown by default and is hidden for any status other than UNOPEN or BEFORE.
        tipImage.gameObject.SetActive(true);
        if (status == (int)RefreshType.UNOPEN)
        {
            UIUtils.SetSprite(tipImage, "fb_24");
        }
        else if (status == (int)RefreshType.BEFORE)
        {
            UIUtils.SetSprite(tipImage, "fb_25");
        }
        else
        {
            tipImage.gameObject.SetActive(false);
        }
    }

    public void Clean()
    {
        UIUtils.SetLucidSprite(heroImage);
    }
}
