using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The training tower: one TrainingLayerCell per floor (training chapters, locked floors hide
/// themselves); a floor's tap opens TrainingDetailView. Back from a tower combat it shows the
/// rewards and task tips first. data is a StoryVO: (4, 1) from the city; a task link passes the
/// floor's chapter id as sn with showDetail, which opens that floor's detail.
/// uiComponents: images[0] background, scrollRects[0] floor list (cells under its content),
/// objs[0] floor template (UIButton + the UIComponents of TrainingLayerCell).
/// </summary>
public class TrainingTowerView : BaseView
{
    public const string UI_RES_NAME = "TrainingTowerPanel";

    private Image _background;
    private ScrollRect _scrollRect;
    private GameObject _cellTemplate;
    private readonly List<TrainingLayerCell> _cells = new List<TrainingLayerCell>();

    private TrainingTowerViewModel _viewModel;

    public override void Init()
    {
        base.Init();
        dispose = true;
        _viewModel = Game.ViewModelManager.trainingTowerViewModel;
        _background = uiComponents.images[0];
        _scrollRect = uiComponents.scrollRects[0];
        // The template stays bare and hidden; every floor is a clone that gets its own cell.
        _cellTemplate = uiComponents.objs[0];
        _cellTemplate.SetActive(false);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        StoryVO vo = (StoryVO)data;
        Game.ViewManager.ShowView<CombatTeamsView>(null, false, true);
        Game.ViewManager.ShowView<TrainingTowerHeadView>(null, false, true);
        Game.ViewManager.ShowView<MainButtonView>(null, false, true);
        UIUtils.SetOnceSprite(_background, "bg_training_tower");

        List<ChapterVO> floors = _viewModel.GetTrainingTowerChapters();
        for (int i = 0; i < floors.Count; i++)
        {
            if (i == _cells.Count)
            {
                GameObject go = Instantiate(_cellTemplate, _scrollRect.content, false);
                go.SetActive(true);
                TrainingLayerCell cell = go.AddComponent<TrainingLayerCell>();
                cell.Initialize();
                _cells.Add(cell);
            }
            _cells[i].RefreshTrainingLevelCell(floors[i]);
        }
        _scrollRect.verticalNormalizedPosition = 1;

        GameUtil.ShowCombatAwards(vo.awardVos, () =>
        {
            GameUtil.ShowTaskTips(() =>
            {
                if (vo.showDetail)
                {
                    TrainingLayerCell cell = _cells.Find(c => c.chapterId == vo.sn);
                    if (cell != null)
                    {
                        cell.OpenTrainingTowerDetailView();
                    }
                }
            });
        });
    }

    public override void OnExit()
    {
        base.OnExit();
        UIUtils.SetLucidSprite(_background);
    }
}
