/*
 * Dialog listing the details of a summon focus: hero portraits, a styled title, and star and rate
 * tables. OnEnter sorts the rates, fills three pools (hero cells, star labels, rate labels), then
 * fades in from alpha 0 over 0.5. Each pool starts with the layout's template element and grows by
 * cloning; on each entry, all entries are hidden and then reused by index. Tapping a hero cell
 * opens that hero's detail view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SummonDetailView : Dialog
{
    public const string UI_RES_NAME = "SummonDetailPanel";

    private UIButton _returnButton;

    private UIText _titleText;
    private UIText _descriptionText;
    private UIText _starText;

    private UIText _rateText;

    private Image _titleBG;
    private Image _background;

    private GameObject _starTextLayout;
    private GameObject _rateLayout;
    private GameObject _heroLayout;

    private GameObject _summonDetailFocusHeroObj;

    private readonly List<SummonDetailFocusHero> _summonDetailHeroes =
        new List<SummonDetailFocusHero>();

    private readonly List<UIText> _starTexts = new List<UIText>();
    private readonly List<UIText> _rateTexts = new List<UIText>();

    private SummonFocus _summonFocus;
    private SummonFocusVO _summonFocusVO;
    private SummonDetailFocusHero _summonDetailHero;
    private List<SummonRate> _summonRates;

    public override void Init()
    {
        base.Init();

        InitComponent();

        _descriptionText.text = Game.LOC_TEXT("SUMMON_DETAIL_VIEW_01");
        _returnButton.buttonText.text = Game.LOC_TEXT("BTN_04");
    }

    private void InitComponent()
    {
        _background = uiComponents.images[1];
        _returnButton = uiComponents.buttons[0] as UIButton;
        _titleText = uiComponents.texts[0] as UIText;
        _descriptionText = uiComponents.texts[1] as UIText;
        _starText = uiComponents.texts[2] as UIText;
        _rateText = uiComponents.texts[3] as UIText;
        _titleBG = uiComponents.images[0];
        _starTextLayout = uiComponents.objs[0];
        _rateLayout = uiComponents.objs[1];
        _heroLayout = uiComponents.objs[2];
        _summonDetailFocusHeroObj = uiComponents.objs[3];

        _summonDetailHero = _summonDetailFocusHeroObj.AddComponent<SummonDetailFocusHero>();
        _summonDetailHero.Initialize();
        _summonDetailHeroes.Add(_summonDetailHero);
        _starTexts.Add(_starText);
        _rateTexts.Add(_rateText);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        SetCanvasGroupAlpha(0);
        // data must be an object[] with a List<SummonRate> at index 0 and a SummonFocusVO at index
        // 1.
        var args = data as object[];
        _summonRates = args[0] as List<SummonRate>;
        _summonFocusVO = args[1] as SummonFocusVO;
        _summonFocus = DataHelper.GetSummonFocus(_summonFocusVO.focusId);

        SetBackground();
        SortSummonRate();
        CreateSummonHeroImage();
        RefreshTitle();
        CreateStarText();
        CreateRateText();

        Fade(1, 0.5f);
    }

    private void SetBackground()
    {
        UIUtils.SetOnceSprite(_background, "bg_11");
    }

    private void SortSummonRate()
    {
        // Focus entries come first (true sorts above false when comparing in reverse), then higher
        // stars. For example (false,5), (true,4), (false,3) becomes (true,4), (false,5),
        // (false,3).
        _summonRates.Sort((vo1, vo2) =>
        {
            if (vo2.focus.CompareTo(vo1.focus) != 0)
            {
                return vo2.focus.CompareTo(vo1.focus);
            }
            return vo2.star.CompareTo(vo1.star);
        });
    }

    private void RefreshTitle()
    {
        if (_summonFocusVO.isGoldTitle)
        {
            UIUtils.SetSprite(_titleBG, "summon_title_bg_02");
            _titleText.StyleName = "1_40_C014_4_C013";
        }
        else
        {
            UIUtils.SetSprite(_titleBG, "summon_title_bg_01");
            _titleText.StyleName = "1_40_C014_4_C005";
        }
        _titleText.text = _summonFocusVO.titleName;
    }


    private void CreateSummonHeroImage()
    {
        for (var i = 0; i < _summonDetailHeroes.Count; i++)
        {
            _summonDetailHeroes[i].gameObject.SetActive(false);
        }

        var heroIndex = 0;
        // The keys of the focus's hero dictionary are used as hero ids; the values are not read.
        foreach (var keyValuePair in _summonFocus.hero)
        {
            // The pool is shorter than the hero count, so the template cell is cloned under the
            // hero layout and added to the pool.
            if (heroIndex > _summonDetailHeroes.Count - 1)
            {
                var detailHero = Instantiate(_summonDetailHero, _heroLayout.transform, false);
                detailHero.Initialize();
                var hero = DataHelper.GetHero(keyValuePair.Key);
                detailHero.UpdatePrefab(hero);
                detailHero.gameObject.SetActive(true);
                _summonDetailHeroes.Add(detailHero);
            }
            else
            {
                var hero = DataHelper.GetHero(keyValuePair.Key);
                _summonDetailHeroes[heroIndex].UpdatePrefab(hero);
                _summonDetailHeroes[heroIndex].gameObject.SetActive(true);
            }
            heroIndex++;
        }
    }

    private void CreateStarText()
    {
        for (var i = 0; i < _starTexts.Count; i++)
        {
            _starTexts[i].gameObject.SetActive(false);
        }
        for (var i = 0; i < _summonRates.Count; i++)
        {
            if (i > _starTexts.Count - 1)
            {
                var text = Instantiate(_starText, _starTextLayout.transform, false);
                // Focus rates use the localized format with the star count as argument; other
                // rates put the star number before a localized suffix.
                if (_summonRates[i].focus)
                {
                    text.text = Game.LOC_TEXT("SUMMON_DETAIL_VIEW_02", _summonRates[i].star);
                }
                else
                {
                    text.text = _summonRates[i].star + Game.LOC_TEXT("SUMMON_DETAIL_VIEW_03");
                }
                text.gameObject.SetActive(true);
                _starTexts.Add(text);
            }
            else
            {
                if (_summonRates[i].focus)
                {
                    _starTexts[i].text = Game.LOC_TEXT("SUMMON_DETAIL_VIEW_02", _summonRates[i].star);
                }
                else
                {
                    _starTexts[i].text = _summonRates[i].star + Game.LOC_TEXT("SUMMON_DETAIL_VIEW_03");
                }
                _starTexts[i].gameObject.SetActive(true);
            }
        }
    }

    private void CreateRateText()
    {
        for (var i = 0; i < _rateTexts.Count; i++)
        {
            _rateTexts[i].gameObject.SetActive(false);
        }
        for (var i = 0; i < _summonRates.Count; i++)
        {
            if (i > _rateTexts.Count - 1)
            {
                var text = Instantiate(_rateText, _rateLayout.transform, false);
                // Rates are stored in ten-thousandths: 250 becomes 0.025 and shows as "2.50%".
                var rate = _summonRates[i].rate / 10000f;
                text.text = rate.ToString("0.00%");
                text.gameObject.SetActive(true);
                _rateTexts.Add(text);
            }
            else
            {
                var rate = _summonRates[i].rate / 10000f;
                _rateTexts[i].text = rate.ToString("0.00%");
                _rateTexts[i].gameObject.SetActive(true);
            }
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_returnButton).onClick = OnClickReturnButton;
        Game.SoundManager.Binder.BindGameObjectClickSound(_returnButton.gameObject, "audio_fd_button_cancel");
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_returnButton).onClick = null;
    }


    public override void OnExit()
    {
        base.OnExit();
        // The background sprite is released on exit; SetBackground loads it again on each entry.
        UIUtils.SetLucidSprite(_background);
    }

    private void OnClickReturnButton(GameObject go)
    {
        Close(null);
    }


    private void OnClickHelpButton(GameObject go)
    {
       
    }


    /// <summary>
    /// Hero cell that shows a portrait and a weapon icon, and opens the hero's detail view when
    /// tapped.
    /// </summary>
    private class SummonDetailFocusHero : CustomComponent
    {
        public Image heroImage;
        public Image weaponImage;
        public Hero hero;

        protected override void InitComponent()
        {
            base.InitComponent();

            heroImage = uiComponents.images[0];

            weaponImage = uiComponents.images[1];

            UIEventTrigger.Get(gameObject).onClick = OnClickSummonDetailFocusHero;
        }

        public void UpdatePrefab(Hero hero)
        {
            this.hero = hero;

            // The portrait sprite name is the hero's image resource name with "_summon" appended.
            UIUtils.SetSprite(heroImage, this.hero.resource.image + "_summon");
            UIUtils.SetSprite(weaponImage, this.hero.roleWeapon.resource.icon1);
        }

        private void OnClickSummonDetailFocusHero(GameObject go)
        {
            var vo = FigureVO.TransformHero(hero);
            // Opens the detail view with the hero as a FigureVO paired with 1.
            var info = new Tuple<FigureVO, int>(vo, 1);
            Game.ViewManager.OpenHeroDetailView(info);
        }
    }
}
