/*
 * One day's cell in a check-in list. InitComponent adds a hero head and an item cell to the first
 * two object slots and initializes them. UpdatePrefab shows the one that matches the award type,
 * then sets the glow and completion marks from the check-in status. Clicking the cell opens a
 * vertical tip with the award's name and description, and falls back to a localized text when the
 * description is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckInItem : CustomComponent
{
    private Image _glowImage;
    private Image _completeImage;
    private HeroHeadItem _heroheadItem;
    private ArticleItem _articleItem;
    private CheckInVO _checkInVO;
    private AwardVO _awardVO;

    protected override void InitComponent()
    {
        base.InitComponent();
        // Initialize must come before isClick, because the setter uses the highlight object bound
        // during initialization.
        _articleItem = uiComponents.objs[0].AddComponent<ArticleItem>();
        _articleItem.Initialize();
        _articleItem.isClick = false;
        _heroheadItem = uiComponents.objs[1].AddComponent<HeroHeadItem>();
        _heroheadItem.Initialize();

        _glowImage = uiComponents.images[0];
        _completeImage = uiComponents.images[1];

        UIEventTriggerInScrollRect.Get(gameObject).onClick = OnClickArticleItem;
    }

    public void UpdatePrefab(CheckInVO vo)
    {
        _checkInVO = vo;
        _awardVO = _checkInVO.award;

        // Both cells start hidden, so an award of any type other than hero, article or currency
        // leaves neither one visible.
        _heroheadItem.gameObject.SetActive(false);
        _articleItem.gameObject.SetActive(false);

        if (_awardVO.awardType == GameConstant.ACQUISITION_TARGET_TYPE_HERO)
        {
            _heroheadItem.UpdateAwardHero(vo.award);
            _heroheadItem.gameObject.SetActive(true);
        }
        else if (_awardVO.awardType == GameConstant.ACQUISITION_TARGET_TYPE_ARTICLE || vo.award.awardType == GameConstant.ACQUISITION_TARGET_TYPE_CURRENCY)
        {
            _articleItem.RefreshArticleItem(_awardVO);
            _articleItem.gameObject.SetActive(true);
        }

        SetStatus(_checkInVO.status);
    }

    /// <summary>
    /// A status that matches none of the three constants leaves both marks as the previous update
    /// set them.
    /// </summary>
    private void SetStatus(int status)
    {
        if (status == GameConstant.CHECKIN_STATUS_CANNOTCHECKED)
        {
            _completeImage.gameObject.SetActive(false);
            _glowImage.gameObject.SetActive(false);
        }
        else if (status == GameConstant.CHECKIN_STATUS_CHECKED)
        {
            _completeImage.gameObject.SetActive(true);
            _glowImage.gameObject.SetActive(false);
        }
        else if (status == GameConstant.CHECKIN_STATUS_CHECKING)
        {
            _completeImage.gameObject.SetActive(false);
            _glowImage.gameObject.SetActive(true);
        }
    }

    private void OnClickArticleItem(GameObject go)
    {
        // Before UpdatePrefab has run there is no award, and a click does nothing.
        if (_awardVO != null)
        {
            TipsManager.TipsData tipsData = new TipsManager.TipsData();
            tipsData.trigger = go;
            tipsData.direction = TipsDirection.VERTICAL;
            string content = _awardVO.description;
            if( string.IsNullOrEmpty(content))
            {
                content = Game.LOC_TEXT("TIPS_CLICK_VIEW_07");
            }

            Tuple<string, string> data = new Tuple<string, string>(_awardVO.name, content);
            tipsData.data = data;
            Game.TipsManager.ShowTips<TipsClickView>(tipsData);
        }
    }
}
