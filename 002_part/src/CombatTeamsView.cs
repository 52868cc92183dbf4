using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The team that goes into combat, shown under the story, tower, arena and chain-challenge
/// screens: its heroes (Team; a tap opens a hero's detail), its name and one number per team.
/// Arrows or a number switch the current team of LocalTeams. data false (arena choose screen,
/// the match already has its team) shows the team without switching.
/// uiComponents: texts[0] team name, buttons[0] previous team, buttons[1] next team,
/// objs[0] team slots (Team; each child is a HeroHeadSlot), objs[1] team number layout,
/// objs[2] team number template (TeamNumItem).
/// </summary>
public class CombatTeamsView : BaseView
{
    public const string UI_RES_NAME = "CombatTeamsPanel";

    private UIText _teamNameText;
    private UIButton _leftButton;
    private UIButton _rightButton;
    private Team _team;
    private GameObject _numLayout;
    private readonly List<TeamNumItem> _numItems = new List<TeamNumItem>();

    private CombatTeamsViewModel _viewModel;
    private bool _canChange;

    public override void Init()
    {
        base.Init();
        _viewModel = Game.ViewModelManager.combatTeamsViewModel;
        _teamNameText = uiComponents.texts[0] as UIText;
        _leftButton = uiComponents.buttons[0] as UIButton;
        _rightButton = uiComponents.buttons[1] as UIButton;
        _team = uiComponents.objs[0].AddComponent<Team>();
        _team.Initialize();
        _numLayout = uiComponents.objs[1];
        TeamNumItem template = uiComponents.objs[2].AddComponent<TeamNumItem>();
        template.Initialize();
        _numItems.Add(template);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _canChange = data == null || (bool)data;
        _leftButton.gameObject.SetActive(_canChange);
        _rightButton.gameObject.SetActive(_canChange);
        RefreshTeam();
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_leftButton).onClick = OnClickLeft;
        UIEventTrigger.Get(_rightButton).onClick = OnClickRight;
        _viewModel.CombatTeamChanged += RefreshTeam;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_leftButton).onClick = null;
        UIEventTrigger.Get(_rightButton).onClick = null;
        _viewModel.CombatTeamChanged -= RefreshTeam;
    }

    private void RefreshTeam()
    {
        LocalTeams localTeams = _viewModel.GetLocalTeams();
        List<HeroTeamVO> teams = localTeams.teams;
        HeroTeamVO current = localTeams.currentTeam;
        _teamNameText.text = current.name;
        _team.UpdateMembers(current);
        for (int i = 0; i < teams.Count; i++)
        {
            if (i == _numItems.Count)
            {
                TeamNumItem item = Instantiate(_numItems[0], _numLayout.transform, false);
                item.Initialize();
                _numItems.Add(item);
            }
            TeamNumItem numItem = _numItems[i];
            numItem.gameObject.SetActive(true);
            numItem.TeamNum = i + 1;
            UIUtils.SetSprite(numItem.BGImage, i == localTeams.currentIndex ? "team_num_bg_select" : "team_num_bg");
            if (_canChange)
            {
                UIEventTrigger.Get(numItem).onClick = OnClickTeamNum;
            }
            else
            {
                UIEventTrigger.Get(numItem).onClick = null;
            }
        }
        for (int i = teams.Count; i < _numItems.Count; i++)
        {
            _numItems[i].gameObject.SetActive(false);
        }
    }

    private void ChangeTeam(int index)
    {
        LocalTeams localTeams = _viewModel.GetLocalTeams();
        int count = localTeams.teams.Count;
        // The arrows wrap around: left of the first team is the last one.
        localTeams.SetCurrentIndex((index + count) % count);
        RefreshTeam();
    }

    private void OnClickLeft(GameObject go)
    {
        ChangeTeam(_viewModel.GetLocalTeams().currentIndex - 1);
    }

    private void OnClickRight(GameObject go)
    {
        ChangeTeam(_viewModel.GetLocalTeams().currentIndex + 1);
    }

    private void OnClickTeamNum(GameObject go)
    {
        ChangeTeam(_numItems.IndexOf(go.GetComponent<TeamNumItem>()));
    }
}
