/*
 * Runs the arena matchmaking screen, which has three opponent slots built once from a template.
 * Each time the view opens, the slots are filled from the arena view model's opponent list.
 * Entering also shows the combat teams view and the arena top bar, then blocks clicks for 0.2 s.
 * Tapping a slot opens ArenaChallengeConfirmView with that slot's opponent data, and the quit
 * button opens ArenaQuitView.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竞技场匹配界面
/// </summary>
public class ArenaChooseView : BaseView
{
    public const string UI_RES_NAME = "ArenaChoosePanel";

    private UIText _titleText;
    private UIButton _quitButton;

    private GameObject _opponentLayout;

    private ArenaViewModel _viewModel;

    private List<ArenaOpponentVO> _opponentVos;

    /// <summary>
    /// Template slot: the component is added to the first object in uiComponents and later cloned
    /// for the other slots.
    /// </summary>
    private ArenaOpponentItem _opponentItem;
    private const int OPPONENT_COUNT = 3;

    private List<ArenaOpponentItem> _opponentItemList;

    private bool _isCanClick = false;

    public override void Init()
    {
        base.Init();
        _viewModel = Game.ViewModelManager.arenaViewModel;
        InitComponent();
        InitStaticalLabels();   
        InitOpponentItemList();
    }

    private void InitComponent()
    {
        _titleText = uiComponents.texts[0] as UIText;
        _quitButton = uiComponents.buttons[0] as UIButton;
        _opponentItem = uiComponents.objs[0].AddComponent<ArenaOpponentItem>();
        _opponentLayout = uiComponents.objs[1];
        _opponentItem.Initialize();
    }

    private void InitStaticalLabels()
    {
        _titleText.text = Game.LOC_TEXT("ARENA_CHOOSE_VIEW_01");
        _quitButton.buttonText.text = Game.LOC_TEXT("BTN_38");

    }

    private void InitOpponentItemList()
    {
        _opponentItemList = new List<ArenaOpponentItem>();
        _opponentItemList.Add(_opponentItem);
        // Clones the template OPPONENT_COUNT - 1 times, so with 3 the list holds the template plus
        // 2 copies; Instantiate on a component copies its GameObject under the layout and returns
        // the copy's component, which still needs Initialize.
        for(int i = 0; i < OPPONENT_COUNT - 1; i++)
        {
            var item = UnityEngine.Object.Instantiate(_opponentItem, _opponentLayout.transform, false);
            item.Initialize();
            _opponentItemList.Add(item);          
        }

        // Slot click handlers are assigned once here in Init, not in AddListener, so
        // RemoveListener does not clear them.
        foreach(var item in _opponentItemList)
        {
            UIEventTrigger.Get(item).onClick = OnClickOpponentItem;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Opens the combat teams view and the arena top bar alongside this screen each time it is
        // entered.
        Game.ViewManager.ShowView<CombatTeamsView>(false, false);
        Game.ViewManager.ShowView<ArenaChooseTopView>();

        _opponentVos = _viewModel.GetArenaOpponentDatas();

        RefreshOpponentItems();
        // Clicks on quit and on the slots are ignored until 0.2 s after entering.
        _isCanClick = false;
        Utils.SetTimeout(() =>
        {
            _isCanClick = true;
        }, 0.2f);
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_quitButton).onClick = OnClickQuitButton;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_quitButton).onClick = null;
    }

    private void OnClickQuitButton(GameObject go)
    {
        if (!_isCanClick) return;
        Game.ViewManager.ShowView<ArenaQuitView>();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void RefreshOpponentItems()
    {
        // Shows the first min(slot count, opponent count) slots with data and hides the rest; e.g.
        // 2 opponents fill slots 0 and 1 and hide slot 2, and a null list hides all three.
        if(_opponentVos != null)
        {
            for(int i = 0; i < _opponentItemList.Count; i++)
            {
                if(i < _opponentVos.Count)
                {
                    _opponentItemList[i].gameObject.SetActive(true);
                    _opponentItemList[i].UpdateArenaOpponentItem(_opponentVos[i]);
                }
                else
                {
                    _opponentItemList[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < _opponentItemList.Count; i++)
            {
                _opponentItemList[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnClickOpponentItem(GameObject go)
    {
        if (!_isCanClick) return;
        // The handler receives the clicked slot's GameObject and reads the opponent stored on its
        // ArenaOpponentItem.
        var item = go.GetComponent<ArenaOpponentItem>();
        Game.ViewManager.ShowView<ArenaChallengeConfirmView>(item.arenaOpponentVO);
    }

    private class ArenaOpponentItem : CustomComponent
    {
        private UnityEngine.UI.Image _heroImage;
        private UIText _stepText;
        private UIText _scoreText;

        /// <summary>
        /// Set by UpdateArenaOpponentItem and read by OnClickOpponentItem to pass on to the confirm
        /// view.
        /// </summary>
        public ArenaOpponentVO arenaOpponentVO;

        protected override void InitComponent()
        {
            base.InitComponent();
            _heroImage = uiComponents.images[0];
            _stepText = uiComponents.texts[0] as UIText;
            _scoreText = uiComponents.texts[1] as UIText;
        }

        public void UpdateArenaOpponentItem(ArenaOpponentVO arenaOpponentVO)
        {
            this.arenaOpponentVO = arenaOpponentVO;
            UIUtils.SetSprite(_heroImage, arenaOpponentVO.imageName);
            // diff 0, 1 and 2 each pick a different text style for the score; any other value
            // keeps whatever style the slot had before.
            if (arenaOpponentVO.diff == 0)
            {
                _scoreText.StyleName = "1_36_C006_4_C005";
            }
            else if (arenaOpponentVO.diff == 1)
            {
                _scoreText.StyleName = "1_36_C020_4_C005";
            }
            else if (arenaOpponentVO.diff == 2)
            {
                _scoreText.StyleName = "1_36_C018_4_C005";
            }
            _stepText.text = arenaOpponentVO.step.ToString();
            _scoreText.text = arenaOpponentVO.scoreRange;
        }
    }
}
