/*
 * A table cell for one chapter of a chain challenge, showing its name, its title and a status
 * badge. InitComponent binds its fields by fixed index into the prefab's UIComponents lists, and
 * UpdateItem redraws everything for the given chapter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChainChapterItem : TableViewCell
{
    public UIComponents uiComponents;
    public UIText siteNameText;
    public UIText siteNumText;
    public UIText staminaCountText;
    public UIText levelText;
    public Image tipImage;
    public Image completeImage;
    public Image staminaImage;
    public Image starImage;
    public Image bg;
    public GameObject weaponGroup;

    public ChainChapterVO chainChapterVO;

    public void InitComponent()
    {
        uiComponents = GetComponent<UIComponents>();
        // These indices must match the order of the prefab's UIComponents lists.
        siteNameText = uiComponents.texts[0] as UIText;
        siteNumText = uiComponents.texts[1] as UIText;
        staminaCountText = uiComponents.texts[2] as UIText;
        levelText = uiComponents.texts[3] as UIText;
        tipImage = uiComponents.images[0];
        completeImage = uiComponents.images[1];
        staminaImage = uiComponents.images[2];
        starImage = uiComponents.images[3];
        bg = uiComponents.images[4];
        weaponGroup = uiComponents.objs[0];
    }

    public void UpdateItem(ChainChapterVO chapterVO)
    {
        chainChapterVO = chapterVO;
        siteNameText.text = chapterVO.chapterName;
        siteNumText.text = chapterVO.title;
        SetStatus(chapterVO.status);
    }

    public void SetStatus(int status)
    {
        // UNDONE shows the tip and DONE shows the completion mark; any other status shows neither.
        // Both images are set each time because cells are reused.
        if (status == (int)ChainChallengeStatusType.UNDONE)
        {
            tipImage.gameObject.SetActive(true);
            completeImage.gameObject.SetActive(false);
        }
        else if (status == (int)ChainChallengeStatusType.DONE)
        {
            tipImage.gameObject.SetActive(false);
            completeImage.gameObject.SetActive(true);
        }
        else
        {
            tipImage.gameObject.SetActive(false);
            completeImage.gameObject.SetActive(false);
        }
    }
}
