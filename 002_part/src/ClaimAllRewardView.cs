/*
 * Shows a summary dialog of claimed rewards, built from either a list of MailAwardVO or a list of
 * AwardVO passed as the view data. OnEnter first merges entries that share an id into one entry
 * with a summed amount, keeping hero rewards separate, and then lays them out as item cells and
 * hero heads. The cells come from pools that grow as needed and are reused on later openings. More
 * than five rows of four switches the panel to a tall background and moves the cells into a scroll
 * view. Either claim button runs the callback given to SetBlueBtnHandler, and either back button
 * closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClaimAllRewardView:Dialog
{

    public const string UI_RES_NAME = "TaskClaimAllRewardPanel";

    /// <summary>
    /// Each title and button comes in two copies that get the same text and the same click
    /// handlers, so both behave alike.
    /// </summary>
    private UIText _titleText;
    private UIText _titleText_2;
    protected UIButton _backButton;
    protected UIButton _claimButton;
    protected UIButton _backButton_2;
    protected UIButton _claimButton_2;
    private GameObject _layout;
    private GameObject _bgObj_1;
    private GameObject _bgObj_2;
    private ScrollRect _scroll;
    /// <summary>
    /// The single claim callback, replaced on every SetBlueBtnHandler call; it stays unset if the
    /// caller never provides one.
    /// </summary>
    private Action _blueBtnCallback;
    /// <summary>
    /// Recomputed by RefreshAwards or RefreshMailAwards on each opening; it picks both the visible
    /// background and the parent the cells go under.
    /// </summary>
    private bool _isTall;
    /// <summary>
    /// Pooled cells kept across openings. The pools only grow, and entries beyond the current
    /// reward count are left hidden.
    /// </summary>
    private List<ArticleItem> _articleItemList = new List<ArticleItem>();
    private List<HeroHeadItem> _heroHeadItemList = new List<HeroHeadItem>();
    /// <summary>
    /// Merged results rebuilt from the view data on each opening; only one of the two lists is
    /// filled, depending on the data's type.
    /// </summary>
    private List<AwardVO> _groupedAwardVO = new List<AwardVO>();
    private List<MailAwardVO> _groupedMailAwardVO = new List<MailAwardVO>();

    public override void Init()
    {
        base.Init();
        InitComponent();
    }

    private void InitComponent()
    {
        // The fixed indexes mean the prefab's texts, buttons, objs and scrollRects lists must keep
        // this order.
        _titleText = this.uiComponents.texts[0] as UIText;
        _titleText.text = Game.LOC_TEXT("TASK_VIEW_10");

        _titleText_2 = this.uiComponents.texts[1] as UIText;
        _titleText_2.text = Game.LOC_TEXT("TASK_VIEW_10");

        _backButton = this.uiComponents.buttons[0] as UIButton;
        _backButton.buttonText.text = Game.LOC_TEXT("BTN_04");

        _claimButton = this.uiComponents.buttons[1] as UIButton;
        _claimButton.buttonText.text = Game.LOC_TEXT("BTN_45");

        _backButton_2 = this.uiComponents.buttons[2] as UIButton;
        _backButton_2.buttonText.text = Game.LOC_TEXT("BTN_04");

        _claimButton_2 = this.uiComponents.buttons[3] as UIButton;
        _claimButton_2.buttonText.text = Game.LOC_TEXT("BTN_45");

        _layout = this.uiComponents.objs[0];
        _bgObj_1 = this.uiComponents.objs[1];
        _bgObj_2 = this.uiComponents.objs[2];
        _scroll = this.uiComponents.scrollRects[0];
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Any data that is not a List<MailAwardVO> takes the AwardVO path, where the as cast
        // yields null for a list of some other type.
        if(this.data is List<MailAwardVO>)
        {
            List<MailAwardVO> mailAwardVOs = this.data as List<MailAwardVO>;
            GroupedMailAwards(mailAwardVOs);
            RefreshMailAwards();
        }
        else
        {
            List<AwardVO> awardVOs = this.data as List<AwardVO>;
            GroupedAwards(awardVOs);
            RefreshAwards();
        }

    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_claimButton).onClick = OnClickClaim;
        UIEventTrigger.Get(_claimButton_2).onClick = OnClickClaim;

        UIEventTrigger.Get(_backButton).onClick = go => Close();
        UIEventTrigger.Get(_backButton_2).onClick = go => Close();
        // The cancel sound is bound only to the two back buttons.
        Game.SoundManager.Binder.BindGameObjectClickSound(_backButton.gameObject, "audio_fd_button_cancel");
        Game.SoundManager.Binder.BindGameObjectClickSound(_backButton_2.gameObject, "audio_fd_button_cancel");

    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_claimButton).onClick = null;
        UIEventTrigger.Get(_claimButton_2).onClick = null;

        UIEventTrigger.Get(_backButton).onClick = null;
        UIEventTrigger.Get(_backButton_2).onClick = null;
        
    }

    private void OnClickClaim(GameObject go)
    {
        Utils.SafeInvoke(_blueBtnCallback);
    }

    /// <summary>
    /// Call this once the view exists; a later call replaces the earlier callback rather than
    /// adding to it.
    /// </summary>
    public void SetBlueBtnHandler(Action blueBtnCallback)
    {
        _blueBtnCallback = blueBtnCallback;
    }

    public override void OnExit()
    {
        base.OnExit();
        // Only hero heads are cleaned on exit; article cells are just hidden and refreshed on the
        // next opening.
        _heroHeadItemList.ForEach(heroHeadItem => { heroHeadItem.Clean(); });
    }

    /// <summary>
    /// Merges by id into _groupedAwardVO. Non-hero entries add their amount to the first earlier
    /// entry with the same id, and hero entries never match, so each hero stays on its own.
    /// Example: gold 100, gold 50, hero X, hero X gives gold 150, hero X, hero X.
    /// </summary>
    protected void GroupedAwards(List<AwardVO> awardVos)
    {
        _groupedAwardVO.Clear();
        if (Utils.IsEmpty(awardVos))
        {
            return;
        }

        for(int i = 0; i < awardVos.Count; i++)
        {
            // Stays null unless the inner loop breaks on a match, in which case the new amount is
            // added to that entry.
            AwardVO groupedAward = null;
            for(int j = 0; j < _groupedAwardVO.Count; j++)
            {
                if(awardVos[i].id == _groupedAwardVO[j].id && awardVos[i].awardType != (int)AwardType.HERO)
                {
                    groupedAward = _groupedAwardVO[j];
                    break;
                }
                else
                {
                    groupedAward = null;
                    continue;
                }
            }

            if (groupedAward == null)
            {
                // A fresh copy is stored so that summing amounts never changes the caller's
                // objects; only icon, id, name, amount and awardType are carried over.
                AwardVO newAward = new AwardVO();
                newAward.icon = awardVos[i].icon;
                newAward.id = awardVos[i].id;
                newAward.name = awardVos[i].name;
                newAward.amount = awardVos[i].amount;
                newAward.awardType = awardVos[i].awardType;
                _groupedAwardVO.Add(newAward);
            }
            else
            {
                groupedAward.amount = groupedAward.amount + awardVos[i].amount;
            }
        }
    }

    protected void RefreshAwards()
    {
        // The panel switches to the tall, scrolling layout when the rewards need more than 5 rows
        // of 4. For example, 20 entries give 5 rows and stay short, while 21 give 6 rows and go
        // tall. It is decided again on every opening.
        _isTall = Math.Ceiling(_groupedAwardVO.Count / 4.0) > 5d;

        if (_isTall)
        {
            _bgObj_1.SetActive(false);
            _bgObj_2.SetActive(true);
        }
        else
        {
            _bgObj_1.SetActive(true);
            _bgObj_2.SetActive(false);
        }

        // Items and heroes are split so each kind can use its own pooled cell type.
        List<AwardVO> articleAwards = new List<AwardVO>();
        List<AwardVO> heroAwards = new List<AwardVO>();
        for (int i = 0; i < _groupedAwardVO.Count; i++)
        {
            if(_groupedAwardVO[i].awardType != (int)AwardType.HERO)
            {
                articleAwards.Add(_groupedAwardVO[i]);
            }
            else
            {
                heroAwards.Add(_groupedAwardVO[i]);
            }
        }

        // Everything is hidden first so that cells left over from an earlier, larger reward list
        // stay hidden.
        for (int art = 0; art < _articleItemList.Count; art++)
        {
            _articleItemList[art].gameObject.SetActive(false);
        }

        for (int hero = 0; hero < _heroHeadItemList.Count; hero++)
        {
            _heroHeadItemList[hero].gameObject.SetActive(false);
        }

        for (int i = 0; i < articleAwards.Count; i++)
        {
            if (articleAwards[i].awardType != (int)AwardType.HERO)
            {
                // The i-th entry reuses the i-th pooled cell, and a new cell is made only when the
                // pool is too short.
                if (i >= _articleItemList.Count)
                {
                    ArticleItem articleItem = PrefabUtils.GetGameObject("ArticleItem").AddComponent<ArticleItem>();
                    articleItem.Initialize();
                    articleItem.transform.SetParent(_layout.transform, false);
                    _articleItemList.Add(articleItem);
                }

                // The cell is reparented on every pass because the short or tall layout can differ
                // between openings.
                if (_isTall)
                {
                    _articleItemList[i].transform.SetParent(_scroll.content.transform, false);
                }
                else
                {
                    _articleItemList[i].transform.SetParent(_layout.transform, false);
                }
                _articleItemList[i].RefreshArticleItem(articleAwards[i]);
                // Every placed cell moves to the front, and heroes are placed after items, so the
                // display order is reversed. Example: items A, B and hero H end up as H, B, A.
                _articleItemList[i].transform.SetAsFirstSibling();
                _articleItemList[i].gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < heroAwards.Count; i++)
        {
            if (i >= _heroHeadItemList.Count)
            {
                HeroHeadItem heroHeadItem = PrefabUtils.GetGameObject("HeroHead").AddComponent<HeroHeadItem>();
                heroHeadItem.Initialize();
                heroHeadItem.transform.SetParent(_layout.transform, false);
                // The 0.8 scale is applied once, when the head is created, and then kept by the
                // pooled object.
                heroHeadItem.transform.localScale = Vector3.one * 0.8f;
                _heroHeadItemList.Add(heroHeadItem);
            }

            if (_isTall)
            {
                _heroHeadItemList[i].transform.SetParent(_scroll.content, false);
            }
            else
            {
                _heroHeadItemList[i].transform.SetParent(_layout.transform, false);
            }
            _heroHeadItemList[i].UpdateAwardHero(heroAwards[i]);
            _heroHeadItemList[i].transform.SetAsFirstSibling();
            _heroHeadItemList[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Works like GroupedAwards, except that an entry counts as a hero when its heroHeadVO is set;
    /// such entries are never merged.
    /// </summary>
    protected void GroupedMailAwards(List<MailAwardVO> awardVOs)
    {
        _groupedMailAwardVO.Clear();
        if (Utils.IsEmpty(awardVOs))
        {
            return;
        }

        for (int i = 0; i < awardVOs.Count; i++)
        {
            MailAwardVO groupedMailAward = null;
            for (int j = 0; j < _groupedMailAwardVO.Count; j++)
            {
                if (awardVOs[i].id == _groupedMailAwardVO[j].id && awardVOs[i].heroHeadVO == null)
                {
                    groupedMailAward = _groupedMailAwardVO[j];
                    break;
                }
                else
                {
                    groupedMailAward = null;
                    continue;
                }
            }

            if (groupedMailAward == null)
            {
                MailAwardVO newMailAward = new MailAwardVO();
                newMailAward.icon = awardVOs[i].icon;
                newMailAward.id = awardVOs[i].id;
                newMailAward.name = awardVOs[i].name;
                newMailAward.amount = awardVOs[i].amount;
                // The hero data is shared by reference, not copied.
                if(awardVOs[i].heroHeadVO != null)
                {
                    newMailAward.heroHeadVO = awardVOs[i].heroHeadVO;
                }
                _groupedMailAwardVO.Add(newMailAward);
            }
            else
            {
                groupedMailAward.amount = groupedMailAward.amount + awardVOs[i].amount;
            }
        }
    }

    /// <summary>
    /// Same layout rule and pooling as RefreshAwards, but heroes are drawn through the mail variant
    /// of the hero head update.
    /// </summary>
    private void RefreshMailAwards()
    {
        _isTall = Math.Ceiling(_groupedMailAwardVO.Count / 4.0) > 5d;

        if (_isTall)
        {
            _bgObj_1.SetActive(false);
            _bgObj_2.SetActive(true);
        }
        else
        {
            _bgObj_1.SetActive(true);
            _bgObj_2.SetActive(false);
        }

        List<MailAwardVO> articleAwards = new List<MailAwardVO>();
        List<MailAwardVO> heroAwards = new List<MailAwardVO>();
        for (int i = 0; i < _groupedMailAwardVO.Count; i++)
        {
            if(_groupedMailAwardVO[i].heroHeadVO == null)
            {
                articleAwards.Add(_groupedMailAwardVO[i]);
            }
            else
            {
                heroAwards.Add(_groupedMailAwardVO[i]);
            }
        }

        for (int art = 0; art < _articleItemList.Count; art++)
        {
            _articleItemList[art].gameObject.SetActive(false);
        }

        for (int hero = 0; hero < _heroHeadItemList.Count; hero++)
        {
            _heroHeadItemList[hero].gameObject.SetActive(false);
        }

        for (int i = 0; i < articleAwards.Count; i++)
        {
            if (articleAwards[i].heroHeadVO == null)
            {
                if (i >= _articleItemList.Count)
                {
                    ArticleItem articleItem = PrefabUtils.GetGameObject("ArticleItem").AddComponent<ArticleItem>();
                    articleItem.Initialize();
                    articleItem.transform.SetParent(_layout.transform, false);
                    _articleItemList.Add(articleItem);
                }

                if (_isTall)
                {
                    _articleItemList[i].transform.SetParent(_scroll.content.transform, false);
                }
                else
                {
                    _articleItemList[i].transform.SetParent(_layout.transform, false);
                }

                _articleItemList[i].RefreshArticleItem(articleAwards[i]);
                _articleItemList[i].transform.SetAsFirstSibling();
                _articleItemList[i].gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < heroAwards.Count; i++)
        {
            if (i >= _heroHeadItemList.Count)
            {
                HeroHeadItem heroHeadItem = PrefabUtils.GetGameObject("HeroHead").AddComponent<HeroHeadItem>();
                heroHeadItem.Initialize();
                heroHeadItem.transform.SetParent(_layout.transform, false);
                heroHeadItem.transform.localScale = Vector3.one * 0.8f;
                _heroHeadItemList.Add(heroHeadItem);
            }

            if (_isTall)
            {
                _heroHeadItemList[i].transform.SetParent(_scroll.content, false);
            }
            else
            {
                _heroHeadItemList[i].transform.SetParent(_layout.transform, false);
            }
            _heroHeadItemList[i].UpdateHeroHeadInMail(heroAwards[i], -1);
            _heroHeadItemList[i].transform.SetAsFirstSibling();
            _heroHeadItemList[i].gameObject.SetActive(true);
        }
    }
}
