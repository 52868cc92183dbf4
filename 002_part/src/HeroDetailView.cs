/*
 * Shows a hero's details in a full-screen modal dialog: a stats page with level, experience, six
 * attributes, seven skill slots and tap-for-tip icons, plus a skill list page that slides in over
 * it. OnEnter takes the figure and a show type, fills the stats page, and for show types 1 and 2
 * loads the skill list from HeroDetailViewModel; only type 2 lets skills be swapped. Swaps go into
 * _newEquipSkillList and are compared with the _originalEquipSkillList baseline to decide whether
 * the confirm button is live; every list refresh resets both lists. The view model's
 * heroSkillChanged and SkillFilterChanged events feed back into the refresh and filter methods.
 * Page switches and the full-art "check" mode run as DOTween animations, and the check and return
 * ones are guarded by _isPlayLookAnimation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeroDetailView : Dialog {
    public const string UI_RES_NAME = "HeroDetailPanel";

    private UIButton _returnButton;
    private UIButton _checkButton;
    private UIButton _loveButton;
    private Image _heroImage;
    private Image _heroFontImage;
    private GameObject _detailObjContainer;

    private UIComponents _detailComponent;
    private UIButton _skillButton;
    private UIText _levelText;
    private UIText _expText;
    private UIText _titleText;
    private UIText _nameText;
    private Image _moveType;
    private Image _weaponType;
    private Image _starLevelImage;
    private Image _evolutionImage;
    private Slider _expSlider;

    private GameObject _attributeLayout;
    /// <summary>
    /// One attribute row per slot, filled in a fixed order by RefreshHeroAttribute: 0 hp, 1 dmg, 2
    /// speed, 3 defPhy, 4 defMag, 5 sp.
    /// </summary>
    private List<FigureAttributeItem> _attributeItemList = new List<FigureAttributeItem>();
    private GameObject _skillLayout;
    private GameObject _nameClick;
    /// <summary>
    /// Keyed 1 to HERO_SKILL_TYPE_AMOUNT, and the key is also the skill type that RefreshSkillItems
    /// looks up for that slot.
    /// </summary>
    private Dictionary<int, SkillItem> _skillItemDic = new Dictionary<int, SkillItem>();

    private UIComponents _skillDetailComponent;
    private UIButton _filterButton;
    private UIButton _returnStatusButton;
    private UIButton _confirmButton;
    private UIText _skillPointText;
    private ScrollRect _skillDetailScrollRect;

    /// <summary>
    /// Pool of list rows reused across refreshes; row i is bound to entry i of the current skill
    /// detail list, and FilterSkillTypeChanged relies on that index match.
    /// </summary>
    List<SkillDetailItem> _skillDetailItemList = new List<SkillDetailItem>();
    private List<SkillDetailVO> _allSkillDetailVO; //从ViewModel取出的所有数据

    private HeroDetailViewModel _viewModel;

    private long _actorHeroId;
    private FigureVO _currentFigureDetailVo;

    private const int HERO_ATTRIBUTE_AMOUNT = 6;
    private const int HERO_SKILL_TYPE_AMOUNT = 7;

    /// <summary>
    /// Equipped skills as loaded, the baseline that JudgeEquipSkillDataChanged compares against;
    /// _newEquipSkillList starts as a copy and takes the user's swaps.
    /// </summary>
    private List<SkillDetailVO> _originalEquipSkillList = new List<SkillDetailVO>();
    private List<SkillDetailVO> _newEquipSkillList = new List<SkillDetailVO> ();

    /// <summary>
    /// Doubles as the localization key shown on the filter button and as the case label
    /// FilterSkillTypeChanged maps to a skill type.
    /// </summary>
    private string _filterType = "SKILL_FILTER_TYPE_ALL";
    private bool _isEquipSkillChanged = false;

    public override void Init() {
        base.Init();

        // Both layouts must be bound by InitComponent before the item builders run, because those
        // builders parent their instances under _attributeLayout and _skillLayout.
        dispose = true;
        viewParams.viewType = ViewType.MODAL_WINDOW_FULL;

        InitComponent();
        CreateHeroAttributeItems ();
        CreateSkillItems ();
        _viewModel = Game.ViewModelManager.heroDetailViewModel;
    }

    private void InitComponent() {
        _returnButton = uiComponents.buttons [0] as UIButton;
        _checkButton = uiComponents.buttons [1] as UIButton;
        _loveButton = uiComponents.buttons [2] as UIButton;
        _heroImage = uiComponents.images [0];
        _evolutionImage = uiComponents.images [1];
        _heroFontImage = uiComponents.images [2];
        _detailComponent = uiComponents.objs [0].GetComponent<UIComponents>();
        _skillDetailComponent = uiComponents.objs [1].GetComponent<UIComponents>();
        _detailObjContainer = uiComponents.objs [2];

        InitDetailComponent ();
        InitSkillDetailComponent ();

        // This must come after InitSkillDetailComponent, which is where _filterButton is assigned.
        _filterButton.buttonText.text = string.Format ("{0}{1}", Game.LOC_TEXT("HERO_DETAIL_004"), Game.LOC_TEXT (_filterType));
        _detailRect = _detailComponent.GetComponent<RectTransform>();
        _skillRect = _skillDetailComponent.GetComponent<RectTransform>();
    }

    private void InitDetailComponent() {
        _skillButton = _detailComponent.buttons [0] as UIButton;
        _skillButton.buttonText.text = Game.LOC_TEXT ("BTN_33");
        _levelText = _detailComponent.texts [0] as UIText;
        _expText = _detailComponent.texts [1] as UIText;
        _titleText = _detailComponent.texts [2] as UIText;
        _nameText = _detailComponent.texts [3] as UIText;
        _weaponType = _detailComponent.images [0];
        _moveType = _detailComponent.images [1];
        _starLevelImage = _detailComponent.images [2];
        _expSlider = _detailComponent.sliders [0];
        _attributeLayout = _detailComponent.objs [0];
        _skillLayout = _detailComponent.objs [1];
        _nameClick = _detailComponent.objs [2];
    }

    private void InitSkillDetailComponent() {
        _filterButton = _skillDetailComponent.buttons [0] as UIButton;
        _returnStatusButton = _skillDetailComponent.buttons [1] as UIButton;
        _returnStatusButton.buttonText.text = Game.LOC_TEXT ("BTN_30");
        _confirmButton = _skillDetailComponent.buttons [2] as UIButton;
        _confirmButton.buttonText.text = Game.LOC_TEXT ("BTN_31");
        _skillDetailScrollRect = _skillDetailComponent.scrollRects [0];
        _skillPointText = _skillDetailComponent.texts [0] as UIText;
    }

    public override void OnEnter() {
        base.OnEnter();
        // The caller passes a Tuple of the figure and one of the show type constants; a figure
        // that is not a hero instance can still be shown with type 1.
        var tupleData = data as Tuple<FigureVO, int>;

        // This field must be set before RefreshHeroData runs, because the star image there reads
        // _currentFigureDetailVo rather than the argument.
        _currentFigureDetailVo = tupleData.First;
        _showType = tupleData.Second;

        RefreshHeroData (_currentFigureDetailVo);
        _actorHeroId = _currentFigureDetailVo.instanceId;

        // Each opening starts the skill list scrolled to the top with the "all" filter, whatever
        // was chosen last time.
        _skillDetailScrollRect.verticalNormalizedPosition = 1f;
        _filterType = "SKILL_FILTER_TYPE_ALL";

        // Type 0 hides the skill button, so the skill page cannot be reached and no skill data is
        // loaded.
        if (_showType == UNABLE_TO_VIEW) {
            _skillButton.gameObject.SetActive (false);
        } else if (_showType == UNABLE_TO_LEARN_SKILL) {
            // A zero instance id makes the list come from the figure value object itself instead
            // of from a lookup by hero id.
            if (_actorHeroId != 0) {
                _allSkillDetailVO = _viewModel.GetAllHeroSkillDetailVO (_actorHeroId);
            } else {
                _allSkillDetailVO = _viewModel.GetAllHeroSkillDetailVO (_currentFigureDetailVo);
            }

            _skillButton.gameObject.SetActive (true);
            // Read-only list: the confirm button is hidden and row clicks are cleared.
            RefreshSkillDetailItems (_allSkillDetailVO, false);
            FilterSkillTypeChanged(_filterType);
        } else if (_showType == ABILITY_TO_LEARN_SKILLS) {
            _allSkillDetailVO = _viewModel.GetAllHeroSkillDetailVO (_actorHeroId);

            _skillButton.gameObject.SetActive (true);
            // Editable list: rows toggle equip state and each row's learn button opens the
            // learning view.
            RefreshSkillDetailItems (_allSkillDetailVO, true);
            FilterSkillTypeChanged(_filterType);
        }
    }

    public override void AddListener() {
        base.AddListener();

        UIEventTrigger.Get(_returnButton).onClick = delegate(GameObject go) {
            Close(null);
        };
        UIEventTrigger.Get(_loveButton).onClick = OnClickDetailButton;
        UIEventTrigger.Get(_checkButton).onClick = OnClickCheckInfoButton;
        UIEventTrigger.Get (_filterButton).onClick = OnClickFilterButton;

        UIEventTrigger.Get(_returnButton).onClick = OnClickReturnButton;
        Game.SoundManager.Binder.BindGameObjectClickSound(_returnButton.gameObject, "audio_fd_button_cancel");
        UIEventTrigger.Get (_skillButton).onClick = OnClickSkillButton;
        UIEventTrigger.Get (_returnStatusButton).onClick = OnClickReturnStatusButton;
        Game.SoundManager.Binder.BindGameObjectClickSound(_returnStatusButton.gameObject, "audio_fd_button_cancel");
        UIEventTrigger.Get (_confirmButton).onClick = OnClickConfirmChangeButton;

        UIEventTrigger.Get(_weaponType).onClick = OnClickWeaponType;
        UIEventTrigger.Get(_moveType).onClick = OnClickArmType;
        UIEventTrigger.Get(_evolutionImage).onClick = OnClickEvolution;
        UIEventTrigger.Get(_levelText).onClick = OnClickLevelText;
        UIEventTrigger.Get(_expText).onClick = OnClickExpText;
        UIEventTrigger.Get(_nameClick).onClick = OnClickNameBG;
        // These view model events stay subscribed between AddListener and RemoveListener, so skill
        // saves and filter picks made in other views update this one.
        _viewModel.heroSkillChanged += SkillChangedCallBack;
        _viewModel.SkillFilterChanged += FilterSkillTypeChanged;
    }

    public override void RemoveListener() {
        base.RemoveListener();

        UIEventTrigger.Get(_returnButton).onClick = null;
        UIEventTrigger.Get(_loveButton).onClick = null;
        UIEventTrigger.Get(_checkButton).onClick = null;
        _viewModel.heroSkillChanged -= SkillChangedCallBack;
        _viewModel.SkillFilterChanged -= FilterSkillTypeChanged;
    }

    public override void OnExit() {
        base.OnExit();

        // Reset on close so the next opening starts on the stats page at x = 0 with the skill page
        // hidden, whatever page or slide the user left it on.
        UIUtils.SetLucidSprite(_heroImage);
        UIUtils.SetLucidSprite(_weaponType);

        _detailComponent.gameObject.SetActive(true);
        _detailRect.anchoredPosition = new Vector2(0, _detailRect.anchoredPosition.y);
        _skillDetailComponent.gameObject.SetActive(false);
        _skillRect.anchoredPosition = new Vector2(0, _skillRect.anchoredPosition.y);
    }

    private void OnClickWeaponType(GameObject go) {
        TipsManager.TipsData data = new TipsManager.TipsData();
        data.trigger = go;
        data.clickBGName = "bg_click_tip_circle";
        data.direction = TipsDirection.VERTICAL;
        data.isShowClickObjBG = true;
        // The tip content comes from the figure's weapon type and color together, not from the
        // weapon icon.
        RoleWeapon weapon = DataHelper.GetRoleWeapon(_currentFigureDetailVo.weaponType, _currentFigureDetailVo.color);
        data.data = weapon;

        Game.TipsManager.ShowTips<TipsClickView>(data);
    }

    private void OnClickArmType(GameObject go) {
        TipsManager.TipsData data = new TipsManager.TipsData();
        data.trigger = go;
        data.direction = TipsDirection.VERTICAL;
        data.isShowClickObjBG = true;

        RoleArm arm = DataHelper.GetRoleArm(_currentFigureDetailVo.armType);

        data.data = arm;

        Game.TipsManager.ShowTips<TipsClickView>(data);
    }

    private void OnClickEvolution(GameObject go) {
        TipsManager.TipsData data = new TipsManager.TipsData();
        data.trigger = go;
        data.direction = TipsDirection.VERTICAL;
        data.isShowClickObjBG = true;

        RoleEvolution evolution = DataHelper.GetRoleEvolution(_currentFigureDetailVo.evolution);
        // The tip title is wrapped in a rich-text color tag to show it as opaque white; the same
        // pattern is used for the level and experience tips.
        string name = string.Format("<color=#FFFFFFFF>{0}</color>", evolution.name);
        string desc = evolution.description;
        data.data = new Tuple<string,string>(name,desc);

        Game.TipsManager.ShowTips<TipsClickView>(data);
    }

    private void OnClickExpText(GameObject go) {
        TipsManager.TipsData data = new TipsManager.TipsData();
        data.trigger = go;
        data.direction = TipsDirection.VERTICAL;
        data.isShowClickObjBG = true;

        RoleAttribute attribute = DataHelper.GetRoleAttribute(GameConstant.ROLE_ATTRIBUTE_TYPE_EXP);
        string name = string.Format("<color=#FFFFFFFF>{0}</color>", attribute.name);
        string desc = attribute.description;
        data.data = new Tuple<string, string>(name, desc);

        Game.TipsManager.ShowTips<TipsClickView>(data);
    }

    private void OnClickLevelText(GameObject go) {
        TipsManager.TipsData data = new TipsManager.TipsData();
        data.trigger = go;
        data.direction = TipsDirection.VERTICAL;
        data.isShowClickObjBG = true;

        RoleAttribute attribute = DataHelper.GetRoleAttribute(GameConstant.ROLE_ATTRIBUTE_TYPE_LEVEL);
        string name = string.Format("<color=#FFFFFFFF>{0}</color>", attribute.name);
        string desc = attribute.description;
        data.data = new Tuple<string, string>(name, desc);

        Game.TipsManager.ShowTips<TipsClickView>(data);
    }

    private void OnClickNameBG(GameObject go) {
        TipsManager.TipsData data = new TipsManager.TipsData();
        data.trigger = go;
        data.direction = TipsDirection.VERTICAL;
        data.isShowClickObjBG = true;

        string desc = _currentFigureDetailVo.description;

        // Falls back to a localized placeholder when the figure has no description, so the tip is
        // never empty.
        if (string.IsNullOrEmpty(desc)) {
            desc = Game.LOC_TEXT("TIPS_CLICK_VIEW_07");
        }

        data.data = desc;

        Game.TipsManager.ShowTips<TipsClickView>(data);
    }

    private void OnClickDetailButton(GameObject go) {
    }

    private void OnClickCheckInfoButton(GameObject go) {
        // Ignored while a check or return animation runs, so the tweens cannot overlap and leave
        // the layout half-moved.
        if (_isPlayLookAnimation) {
            return;
        }
        _isPlayLookAnimation = true;

        // Each control fades out over _lookAnimationTime (0.3s) and is deactivated only when its
        // fade finishes.
        _checkButton.GetComponent<Image>().DOFade(0f, _lookAnimationTime).OnComplete(delegate() {
            _checkButton.gameObject.SetActive(false);
        });
        _loveButton.GetComponent<Image>().DOFade(0f, _lookAnimationTime).OnComplete(delegate() {
            _loveButton.gameObject.SetActive(false);
        });
        _evolutionImage.DOFade(0f, _lookAnimationTime).OnComplete(delegate() {
            _evolutionImage.gameObject.SetActive(false);
        });
        // The art returns to scale 1 and y = 0 while the detail container slides 1600 units left;
        // the flag clears when that 0.3s slide completes.
        _heroImage.transform.DOScale(1f, _lookAnimationTime);
        _heroImage.GetComponent<RectTransform>().DOAnchorPosY(0, _lookAnimationTime);
        DoFadeDetailObj(0.3f, _lookAnimationTime - 0.1f);
        _detailObjContainer.GetComponent<RectTransform>().DOAnchorPosX(-1600, _lookAnimationTime).OnComplete(delegate() {
            _isPlayLookAnimation = false;
        });
        _heroFontImage.transform.DOScale(1.4f, _lookAnimationTime);
        _heroFontImage.DOFade(0f, _lookAnimationTime);
        _heroFontImage.GetComponent<RectTransform>().DOAnchorPosY(-100, _lookAnimationTime);

    }

    private void OnClickFilterButton(GameObject go) {
        Game.ViewManager.ShowView<HeroSkillSortOrderView>(_filterType);
    }

    private void OnClickReturnButton(GameObject go) {
        if (_isPlayLookAnimation) {
            return;
        }

        // An active check button means the stats page is showing, so return closes the view;
        // otherwise it undoes the full-art mode from OnClickCheckInfoButton.
        if (_checkButton.gameObject.activeSelf) {
            Game.ViewManager.CloseView<HeroDetailView>();
        } else {
            _isPlayLookAnimation = true;
            _checkButton.gameObject.SetActive(true);
            _loveButton.gameObject.SetActive(true);
            _evolutionImage.gameObject.SetActive(true);
            // The container is placed 1600 units to the right first, so it slides in from the
            // opposite side to the one it left by.
            _detailObjContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(1600, _detailObjContainer.GetComponent<RectTransform>().anchoredPosition.y);

            Sequence sequence = DOTween.Sequence();
            sequence.Insert(0f, _heroImage.transform.DOScale(1.4f, _lookAnimationTime));
            sequence.Insert(0f, _heroImage.GetComponent<RectTransform>().DOAnchorPosY(-250f, _lookAnimationTime));
            sequence.Insert(0f, _heroFontImage.transform.DOScale(1f, _lookAnimationTime));
            sequence.Insert(0f, _heroFontImage.GetComponent<RectTransform>().DOAnchorPosY(0f, _lookAnimationTime));
            sequence.Insert(0f, _heroFontImage.DOFade(1f, _lookAnimationTime));
            // The second group starts at 0.18s. The container slides for 0.3 - 0.15 = 0.15s and
            // the buttons fade over 0.3s, so the sequence ends at 0.48s.
            sequence.Insert(0.18f, _detailObjContainer.GetComponent<RectTransform>().DOAnchorPosX(0f, _lookAnimationTime - 0.15f));
            sequence.InsertCallback(0.18f, delegate() { 
                DoFadeDetailObj(1f, _lookAnimationTime - 0.06f);
            });
            sequence.Insert(0.18f, _checkButton.GetComponent<Image>().DOFade(1f, _lookAnimationTime));
            sequence.Insert(0.18f, _loveButton.GetComponent<Image>().DOFade(1f, _lookAnimationTime));
            // Insert returns the sequence, so this OnComplete fires when the whole sequence ends
            // and only then clears the animation flag.
            sequence.Insert(0.18f, _evolutionImage.DOFade(1f, _lookAnimationTime)).OnComplete(delegate() {
                _isPlayLookAnimation = false;
            });
        }
    }

    private void DoFadeDetailObj(float alpha, float time) {
        // CrossFadeAlpha works on each graphic's alpha multiplier rather than its color alpha, and
        // passing false makes it follow scaled time.
        foreach (Graphic graphic in _detailObjContainer.GetComponentsInChildren<Graphic>()) {
            graphic.CrossFadeAlpha(alpha, time, false);
        }
    }

    private void CreateHeroAttributeItems() {
        for (int i = 0; i < HERO_ATTRIBUTE_AMOUNT; i++) {
            // The list starts empty, so on each pass i equals Count and the check holds; six rows
            // are made, one per attribute slot.
            if (i <= _attributeItemList.Count) {
                FigureAttributeItem item = PrefabUtils.Instantiate<FigureAttributeItem>("AttributeItem");
                item.transform.SetParent(_attributeLayout.transform, false);
                item.Initialize();
                _attributeItemList.Add(item);
            }
        }
        for (int i = 0; i < _attributeItemList.Count; i++) {
            if (i < HERO_ATTRIBUTE_AMOUNT) {
                _attributeItemList [i].gameObject.SetActive(true);
            } else {
                _attributeItemList [i].gameObject.SetActive(false);
            }
        }
    }

    private void CreateSkillItems() {
        for (int i = 0; i < HERO_SKILL_TYPE_AMOUNT; i++) {
            // Same pattern as the attribute rows: seven slots are made, and slot i gets skill type
            // and dictionary key i + 1, for types 1 to 7.
            if (i <= _skillItemDic.Count) {
                SkillItem item = PrefabUtils.Instantiate<SkillItem>("SkillItem");
                item.transform.SetParent(_skillLayout.transform, false);
                item.Initialize();
                item.SetSkillItemType(i + 1);
                _skillItemDic.Add(i + 1, item);
            }
        }
        for (int i = 0; i < _skillItemDic.Count; i++) {
            if (i < HERO_SKILL_TYPE_AMOUNT) {
                _skillItemDic [i + 1].gameObject.SetActive(true);
            } else {
                _skillItemDic [i + 1].gameObject.SetActive(false);
            }
        }
    }

    private void RefreshHeroData(FigureVO vo) {
        // Mini role types above level 40 show the level with a trailing plus, so level 45 displays
        // as "45+".
        if (vo.roleType == CombatConstant.COMBAT_ROLE_TYPE_MINI && vo.level > 40) {
            _levelText.text = Game.LOC_TEXT ("MAIN_HERO_VIEW_07", vo.level + "+");
        } else {
            _levelText.text = Game.LOC_TEXT ("MAIN_HERO_VIEW_07", vo.level);
        }
        _titleText.text = vo.title;
        _nameText.text = vo.name;
        UIUtils.SetSprite(_moveType, string.Format ("move_type_{0}", vo.armType));
        UIUtils.SetOnceSprite(_weaponType, vo.weaponIcon, null);
        // The art stays hidden until its sprite loads; the callback sizes it, sets alpha to 0,
        // shows it, and after 0.1s fades it in over 0.2s.
        _heroImage.gameObject.SetActive(false);
        UIUtils.SetSprite(_evolutionImage, string.Format("evolution_0{0}", vo.evolution));
        UIUtils.SetOnceSprite(_heroImage, vo.tachie, delegate() {
            _heroImage.SetNativeSize();
            _heroImage.DOFade(0, 0f);
            _heroImage.gameObject.SetActive(true);
            Utils.SetTimeout(() => {
                _heroImage.DOFade(1f, 0.2f);
            }, 0.1f);
        });
        UIUtils.SetSprite(_starLevelImage, string.Format ("star_level_2_{0}", _currentFigureDetailVo.star), delegate() { 
            _starLevelImage.SetNativeSize(); 
        });

        // With a next-level target, the text shows what is left, e.g. nextExp 1000 and exp 250
        // give 750. A zero target means no further level, and the slider is drawn full by setting
        // max and value both to exp.
        if (vo.nextExp != 0) {
            _expSlider.maxValue = vo.nextExp;
            _expSlider.value = vo.exp;
            _expText.text = Game.LOC_TEXT ("HERO_DETAIL_002", vo.nextExp - vo.exp);
        } else {
            _expSlider.maxValue = vo.exp;
            _expSlider.value = vo.exp;
            _expText.text = Game.LOC_TEXT ("HERO_DETAIL_003");
        }
        RefreshHeroAttribute (vo);
        RefreshSkillItems (vo);

    }
    private void RefreshHeroAttribute(FigureVO vo) {
        // Reads the six values through RoleVO when the object is one and through FigureVO
        // otherwise, in the same slot order either way.
        if(vo is RoleVO) {
            var roleVO = vo as RoleVO;
            _attributeItemList [0].UpdateAttributeItemWithType (roleVO.hp);
            _attributeItemList [1].UpdateAttributeItemWithType (roleVO.dmg);
            _attributeItemList [2].UpdateAttributeItemWithType (roleVO.speed);
            _attributeItemList [3].UpdateAttributeItemWithType (roleVO.defPhy);
            _attributeItemList [4].UpdateAttributeItemWithType (roleVO.defMag);
            _attributeItemList [5].UpdateAttributeItemWithType (roleVO.sp);
        } else {
            _attributeItemList [0].UpdateAttributeItemWithType (vo.hp);
            _attributeItemList [1].UpdateAttributeItemWithType (vo.dmg);
            _attributeItemList [2].UpdateAttributeItemWithType (vo.speed);
            _attributeItemList [3].UpdateAttributeItemWithType (vo.defPhy);
            _attributeItemList [4].UpdateAttributeItemWithType (vo.defMag);
            _attributeItemList [5].UpdateAttributeItemWithType (vo.sp);
        }

    }

    private void RefreshSkillItems(FigureVO vo) {
        var skillVos = vo.SkillVos;
        foreach (KeyValuePair<int, SkillItem> item in _skillItemDic) {
            // List.Find returns null when the figure has no skill of this slot's type, and that
            // null is what the slot receives.
            var skillVO = skillVos.Find (p => p.type == item.Key);
            item.Value.UpdateSkillItem (skillVO);
        }
        _skillPointText.text = Game.LOC_TEXT ("HERO_DETAIL_001", vo.sp.value);
    }

    private void OnClickSkillButton(GameObject go) {
        // Switching to the skill page always resets the filter to "all" before the slide starts.
        FilterSkillTypeChanged("SKILL_FILTER_TYPE_ALL");

        Sequence changeFilter = DOTween.Sequence();
        float moveTime = 0.2f;
        // The stats page slides 1600 units left in 0.2s; at that point it is hidden and the skill
        // page is placed 1600 units right and shown. After a 0.02s gap, the skill page slides to 0
        // over 0.2s while the detail graphics fade back to full alpha.
        changeFilter.Insert(0, _detailRect.DOAnchorPosX(-1600, moveTime).OnComplete(() => {
            _detailRect.gameObject.SetActive(false);
            _skillRect.anchoredPosition = new Vector2(1600, _skillRect.anchoredPosition.y);
            _skillRect.gameObject.SetActive(true);
            DoFadeDetailObj(0.2f, 0);
        }));
        changeFilter.InsertCallback(0, () => {
            DoFadeDetailObj(0.2f, moveTime);
        });
        changeFilter.Insert(moveTime + 0.02f, _skillRect.DOAnchorPosX(0, moveTime));
        changeFilter.InsertCallback(moveTime + 0.02f, () => {
            DoFadeDetailObj(1f, moveTime);
        });
    }

    private void OnClickReturnStatusButton(GameObject go) {
        // Leaving with unsaved swaps asks first; the blue button discards them through
        // EndEquipSkillCallBack, and no handler is set here for the red button.
        if (_isEquipSkillChanged) {
            AlertView alertView = Game.ViewManager.ShowView<AlertView>(null);
            alertView.SetTitle(Game.LOC_TEXT("HERO_DETAIL_005")).SetContent(Game.LOC_TEXT("HERO_DETAIL_006")).SetBlueLabel(Game.LOC_TEXT("BTN_32")).SetRedLabel(Game.LOC_TEXT("BTN_04")).SetBlueBtnHandler(delegate() {
                EndEquipSkillCallBack();
            });
        } else {
            ReturnDetailAnimation();
        }
    }

    private void ReturnDetailAnimation() {
        // Mirror of OnClickSkillButton with the two pages swapped: the skill page leaves to the
        // left and the stats page comes in from the right.
        Sequence returnDetail = DOTween.Sequence();
        float moveTime = 0.2f;
        returnDetail.Insert(0f, _skillRect.DOAnchorPosX(-1600, moveTime).OnComplete(() => {
            _skillRect.gameObject.SetActive(false);
            _detailRect.anchoredPosition = new Vector2(1600, _detailRect.anchoredPosition.y);
            _detailRect.gameObject.SetActive(true);
            DoFadeDetailObj(0.2f, 0);
        }));
        returnDetail.InsertCallback(0f, () => {
            DoFadeDetailObj(0.2f, moveTime);
        });
        returnDetail.Insert(moveTime + 0.02f, _detailRect.DOAnchorPosX(0, moveTime));
        returnDetail.InsertCallback(moveTime + 0.02f, () => {
            DoFadeDetailObj(1f, moveTime);
        });
    }

    private void OnClickConfirmChangeButton(GameObject go) {
        // Sends the edited equip list for this hero id; the page refreshes only when the view
        // model raises heroSkillChanged.
        _viewModel.EquipSkillChanged(_actorHeroId, _newEquipSkillList);
    }

    private void RefreshSkillDetailItems(List<SkillDetailVO> skillDetailList, bool isCanChangeSkill) {
        // The confirm button is shown only in edit mode, and RefreshEquipSkillData below then sets
        // its enabled style.
        _confirmButton.gameObject.SetActive(isCanChangeSkill);

        // All pooled rows are hidden first, so rows beyond the new list's length stay hidden.
        for (int i = 0; i < _skillDetailItemList.Count; i++) {
            _skillDetailItemList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < skillDetailList.Count; i++) {
            // While the pool is smaller than the list, each pass adds one new row; once the sizes
            // match, the row at index i is reactivated. Row i is bound either way, and
            // FilterSkillTypeChanged later sets the final visibility.
            if (_skillDetailItemList.Count < skillDetailList.Count) {
                SkillDetailItem item = PrefabUtils.Instantiate<SkillDetailItem>("SkillDetailItem");
                item.transform.SetParent(_skillDetailScrollRect.content, false);
                _skillDetailItemList.Add(item);
                item.Initialize();
            } else {
                _skillDetailItemList[i].gameObject.SetActive(true);
            }

            if (isCanChangeSkill) {
                // The handlers are reassigned on every refresh because pooled rows may have been
                // bound in read-only mode the time before.
                UIEventTriggerInScrollRect.Get(_skillDetailItemList[i]).onClick = OnClickSkillDetailItem;
                UIEventTriggerInScrollRect.Get(_skillDetailItemList[i].learnButton).onClick = OnClickLearnSkillButton;
                _skillDetailItemList[i].UpdateSkillDetailItem(skillDetailList[i], _actorHeroId, true);
            } else {
                UIEventTriggerInScrollRect.Get(_skillDetailItemList[i]).onClick = null;
                UIEventTriggerInScrollRect.Get(_skillDetailItemList[i].learnButton).onClick = null;
                _skillDetailItemList[i].UpdateSkillDetailItem(skillDetailList[i], _actorHeroId, false);
            }
        }
        RefreshEquipSkillData(skillDetailList); 
    }

    private void RefreshEquipSkillData(List<SkillDetailVO> skillDetailList) {
        // The baseline and the working list are rebuilt together from the statuses just loaded, so
        // any pending swap is dropped and the confirm button goes back to its unchanged style.
        _originalEquipSkillList.Clear();
        _newEquipSkillList.Clear();

        for (int i = 0; i < skillDetailList.Count; i++) {
            if (skillDetailList[i].status == GameConstant.ACTOR_HERO_SKILL_STATUS_EQUIPPED) {
                _originalEquipSkillList.Add(skillDetailList[i]);
                _newEquipSkillList.Add(skillDetailList[i]);
            }
        }

        _isEquipSkillChanged = false;
        RefreshSkillInfoButton(_isEquipSkillChanged);
    }

    private void OnClickLearnSkillButton(GameObject go) {
        // The click lands on the learn button, so the owning row is found by searching up its
        // parents.
        SkillDetailItem parentItem = go.GetComponentInParent<SkillDetailItem>();
        SkillDetailVO skillDetailVO = parentItem.skillDetailVO;
        Game.ViewManager.ShowView<HeroLearnSkillView>(new object[] {_actorHeroId, skillDetailVO});
    }

    private void OnClickSkillDetailItem(GameObject go) {
        SkillDetailItem skillDetailItem = go.GetComponent<SkillDetailItem>();
        SkillDetailVO skillDetailVO = skillDetailItem.skillDetailVO;
        // Equipped toggles to learned and learned to equipped; any other status is left as it is,
        // though the change state is still recomputed.
        if (skillDetailItem.status == GameConstant.ACTOR_HERO_SKILL_STATUS_EQUIPPED) {
            skillDetailItem.status = GameConstant.ACTOR_HERO_SKILL_STATUS_LEARNED;
            _newEquipSkillList.Remove(skillDetailVO);
        } else if (skillDetailItem.status == GameConstant.ACTOR_HERO_SKILL_STATUS_LEARNED) {
            skillDetailItem.status = GameConstant.ACTOR_HERO_SKILL_STATUS_EQUIPPED;
            // Equipping goes through the per-type pass so that any other skill of the same type is
            // unequipped.
            AddOrChangeHeroEquipSkillData(skillDetailVO.type, skillDetailVO.id);
        }
        _isEquipSkillChanged = JudgeEquipSkillDataChanged();
        RefreshSkillInfoButton(_isEquipSkillChanged);
    }

    private void AddOrChangeHeroEquipSkillData(int type, int skillId) {
        // For every learned or equipped row of the given type, only the row with skillId ends up
        // equipped and in the working list; the rest become learned and are removed, so each type
        // keeps one equipped skill.
        for (int i = 0; i < _skillDetailItemList.Count; i++) {
            SkillDetailVO skillDetailVO = _skillDetailItemList[i].skillDetailVO;
            if (skillDetailVO.status == GameConstant.ACTOR_HERO_SKILL_STATUS_EQUIPPED || skillDetailVO.status == GameConstant.ACTOR_HERO_SKILL_STATUS_LEARNED) {
                if (skillDetailVO.type == type) {
                    if (skillDetailVO.id == skillId) {
                        _skillDetailItemList[i].status = GameConstant.ACTOR_HERO_SKILL_STATUS_EQUIPPED;
                        _newEquipSkillList.Add(skillDetailVO);
                    } else {
                        _skillDetailItemList[i].status = GameConstant.ACTOR_HERO_SKILL_STATUS_LEARNED;
                        _newEquipSkillList.Remove(skillDetailVO);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares by id and ignores order. With baseline {A, B}, swapping A for C gives {B, C}, and C
    /// is not in the baseline, so the result is true; swapping back to A gives {B, A}, so the
    /// result is false.
    /// </summary>
    private bool JudgeEquipSkillDataChanged() {
        bool isChanged = false;
        if (_originalEquipSkillList.Count != _newEquipSkillList.Count) {
            isChanged = true;
        } else {
            for (int i = 0; i < _newEquipSkillList.Count; i++) {
                var originalVO = _originalEquipSkillList.Find(vo => vo.id == _newEquipSkillList[i].id);
                if (originalVO == null) {
                    isChanged = true;
                }
            }
        }
        return isChanged;
    }

    private void RefreshSkillInfoButton(bool isChanged) {
        Image confirmImage = _confirmButton.GetComponent<Image>();

        if (isChanged) {
            // The sprite and text style are changed only when they differ, so repeated calls with
            // the same state don't reload the sprite.
            if (confirmImage.sprite.name != "button_07") {
                UIUtils.SetSprite(confirmImage, "button_07");
                (_confirmButton.buttonText as UIText).StyleName = "1_40_C001_4_C010";
            }
            // The trigger's enabled flag follows the change state: on only while a swap is
            // pending.
            _confirmButton.GetComponent<UIEventTrigger>().enabled = true;

        } else {
            if (confirmImage.sprite.name != "button_06") {
                UIUtils.SetSprite(confirmImage, "button_06");
                (_confirmButton.buttonText as UIText).StyleName = "1_40_C001_4_C004";
            }
            _confirmButton.GetComponent<UIEventTrigger>().enabled = false;
        }
    }

    /// <summary>
    /// The returned hero replaces the shown figure. Refreshing the detail list in edit mode resets
    /// the baseline, so the confirm button goes back to disabled; the current filter is applied again.
    /// </summary>
    private void SkillChangedCallBack(ActorHero ah) {
        _currentFigureDetailVo = FigureVO.TransformActorHero (ah);
        RefreshHeroAttribute (_currentFigureDetailVo);
        RefreshSkillItems (_currentFigureDetailVo);
        _allSkillDetailVO = _viewModel.GetAllHeroSkillDetailVO (_actorHeroId);
        RefreshSkillDetailItems (_allSkillDetailVO, true);
        FilterSkillTypeChanged(_filterType);
    }

    private void FilterSkillTypeChanged(string filterType) {
        // Called from the view model's filter event as well as locally, so it stores the key and
        // updates the button text itself.
        _filterType = filterType;
        _skillDetailScrollRect.verticalNormalizedPosition = 1f;
        _filterButton.buttonText.text = string.Format("{0}{1}", Game.LOC_TEXT("HERO_DETAIL_004"), Game.LOC_TEXT(_filterType));

        int filterSkillType;
        // Zero stands for "all" and unknown keys also fall back to it; other keys map to one skill
        // type.
        switch (filterType) {
            case "SKILL_FILTER_TYPE_ALL":
                filterSkillType = 0;
                break;
            case "SKILL_FILTER_TYPE_WEAPON":
                filterSkillType = CombatConstant.SKILL_TYPE_WEAPON;
                break;
            case "SKILL_FILTER_TYPE_ULT":
                filterSkillType = CombatConstant.SKILL_TYPE_ULT;
                break;
            case "SKILL_FILTER_TYPE_STUNT":
                filterSkillType = CombatConstant.SKILL_TYPE_STUNT;
                break;
            case "SKILL_FILTER_TYPE_A":
                filterSkillType = CombatConstant.SKILL_TYPE_PASSIVE;
                break;
            case "SKILL_FILTER_TYPE_B":
                filterSkillType = CombatConstant.SKILL_TYPE_PASSIVE_B;
                break;
            case "SKILL_FILTER_TYPE_C":
                filterSkillType = CombatConstant.SKILL_TYPE_PASSIVE_C;
                break;
            case "SKILL_FILTER_TYPE_S":
                filterSkillType = CombatConstant.SKILL_TYPE_SPECIALITY;
                break;
            default:
                filterSkillType = 0;
                break;
        }

        // Iterates over the skill data count but indexes the row pool, which
        // RefreshSkillDetailItems has grown to at least that size.
        for (int i = 0; i < _allSkillDetailVO.Count; i++) {
            if (filterSkillType == 0) {
                _skillDetailItemList[i].gameObject.SetActive(true);
            } else if (_skillDetailItemList[i].skillDetailVO.type == filterSkillType) {
                _skillDetailItemList[i].gameObject.SetActive(true);
            } else {
                _skillDetailItemList[i].gameObject.SetActive(false);
            }
        }
    }

    private void EndEquipSkillCallBack() {
        // Reloading from the view model drops the unsaved swaps and resets the baseline before
        // sliding back to the stats page.
        _allSkillDetailVO = _viewModel.GetAllHeroSkillDetailVO (_actorHeroId);
        _skillDetailScrollRect.verticalNormalizedPosition = 1f;
        RefreshSkillDetailItems (_allSkillDetailVO, true);
        FilterSkillTypeChanged(_filterType);
        ReturnDetailAnimation();
    }
    #region
    // 只能查看
    public const int UNABLE_TO_VIEW = 0;
    /// <summary>
    /// Type 1 shows the skill list read-only; type 2 lets equipped skills be changed and learned.
    /// </summary>
    public const int UNABLE_TO_LEARN_SKILL = 1;
    public const int ABILITY_TO_LEARN_SKILLS = 2;

    private int _showType;

    private RectTransform _detailRect;
    private RectTransform _skillRect;

    #endregion

    #region 查看英雄情报动画
    /// <summary>
    /// Set while the check or return animation is playing; both handlers return early while it is
    /// true.
    /// </summary>
    private bool _isPlayLookAnimation;
    private float _lookAnimationTime = 0.3f;
    #endregion


}
