using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reward pop-up after a battle, a check-in or a purchase. data is a Tuple of the rewards and the
/// action run once the pop-up has closed. Heroes (award type 3) are drawn as hero heads, every
/// other reward as an article icon with its amount.
/// uiComponents: texts[0] title, buttons[0] confirm, objs[0] reward layout, objs[1] article
/// template (ArticleItem), objs[2] hero template (HeroHeadItem).
/// </summary>
public class AwardView : Dialog
{
    public const string UI_RES_NAME = "AwardPanel";

    private UIText _titleText;
    private UIButton _confirmButton;
    private GameObject _awardLayout;
    private ArticleItem _articleItem;
    private HeroHeadItem _heroHeadItem;

    private readonly List<GameObject> _awardObjs = new List<GameObject>();
    private Action _callback;

    public override void Init()
    {
        base.Init();
        _titleText = uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("AWARD_VIEW_01");
        _confirmButton = uiComponents.buttons[0] as UIButton;
        _confirmButton.buttonText.text = Game.LOC_TEXT("BTN_01");
        _awardLayout = uiComponents.objs[0];
        _articleItem = uiComponents.objs[1].AddComponent<ArticleItem>();
        _articleItem.Initialize();
        _articleItem.gameObject.SetActive(false);
        _heroHeadItem = uiComponents.objs[2].AddComponent<HeroHeadItem>();
        _heroHeadItem.Initialize();
        _heroHeadItem.gameObject.SetActive(false);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        var tuple = (Tuple<List<AwardVO>, Action>)data;
        _callback = tuple.Second;
        foreach (AwardVO vo in tuple.First)
        {
            if (vo.awardType == (int)AwardType.HERO)
            {
                HeroHeadItem head = Instantiate(_heroHeadItem, _awardLayout.transform, false);
                head.gameObject.SetActive(true);
                head.UpdateAwardHero(vo);
                _awardObjs.Add(head.gameObject);
            }
            else
            {
                ArticleItem item = Instantiate(_articleItem, _awardLayout.transform, false);
                item.gameObject.SetActive(true);
                item.RefreshArticleItem(vo);
                _awardObjs.Add(item.gameObject);
            }
        }
        Game.SoundManager.PlaySound("audio_fd_get_award");
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirm;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_confirmButton).onClick = null;
    }

    public override void OnExit()
    {
        base.OnExit();
        foreach (GameObject go in _awardObjs)
        {
            Destroy(go);
        }
        _awardObjs.Clear();
    }

    private void OnClickConfirm(GameObject go)
    {
        // The action runs after the close, so it may open the next pop-up (task tips, new chapter).
        Action callback = _callback;
        _callback = null;
        Game.ViewManager.CloseView(this, false, () => Utils.SafeInvoke(callback));
    }
}
