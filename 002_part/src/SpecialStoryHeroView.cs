/*
 * Lists the sites of one special chapter in a scrolling table. Init binds the components, turns
 * the template object into a hidden SpecialStoryItem under the scroll rect, and adds a TableView.
 * OnEnter reads a StoryVO from data, shows the companion views and any combat awards it carries,
 * then loads the chapter and its site VOs. A coroutine then makes this view the table's data
 * source and moves the scroll to the top. The table asks this view for a row count, a fixed row
 * height, and cells that are either reused or cloned from the template.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SpecialStoryHeroView : BaseView, ITableViewDataSource
{

	public const string UI_RES_NAME = "SpecialStoryHeroPanel";

	UIText _titleText;
	UIButton _backButton;
	UIButton _helpButton;

	GameObject _specialStoryItemObj;
	UnityEngine.UI.ScrollRect _scrollRect;
	TableView _tableView;

	SpecialStoryItem _specialStoryItem;

	SpecialStoryViewModel _viewModel;

	int _chapterId;
	Chapter _chapter;
	List<SiteVO> _siteVOS;

	public override void Init()
	{
		base.Init ();
		dispose = true;
		InitComponent ();
		_viewModel = Game.ViewModelManager.specialStoryViewModel;
	}

	void InitComponent(){
		_titleText = uiComponents.texts [0] as UIText;
		_backButton = uiComponents.buttons[0] as UIButton;
		_helpButton = uiComponents.buttons[1] as UIButton;
		_scrollRect = uiComponents.scrollRects[0];
		_specialStoryItemObj = uiComponents.objs[0];
		// The template stays inactive and is only cloned later by GetCellForRowInTableView.
		_specialStoryItem = _specialStoryItemObj.gameObject.AddComponent<SpecialStoryItem>();
		_specialStoryItem.InitComponent ();
		_specialStoryItem.transform.SetParent (_scrollRect.transform);
		_specialStoryItem.gameObject.SetActive (false);
		_tableView = _scrollRect.gameObject.AddComponent<TableView> ();
	}

	public override void OnEnter(){
		base.OnEnter ();
		Game.ViewManager.ShowView <CombatTeamsView> ();
		Game.ViewManager.ShowView <SpecialStoryHeroTopView> ();
		Game.ViewManager.ShowView <MainButtonView> ();
		// data must be a StoryVO, or this cast throws.
		StoryVO storyVO = (StoryVO)data;
		_chapterId = storyVO.chapterId;
		// Awards are shown first, and task tips appear only from the callback after the awards.
		OnCombatEnd (storyVO.awardVos);
		_chapter = DataHelper.GetChapter (_chapterId);
		_siteVOS = _viewModel.GetSpecialSiteVos(_chapterId);
		Game.Mono.StartCoroutine (RefreshSites());
	}

	public override void OnExit(){
		base.OnExit ();
	}

	/// <summary>
	/// Sets the data source, waits 0.02 s, then tweens to 0.999 over 0.01 s and to 1 over 0 s; a
	/// vertical normalized position of 1 is the top of the list.
	/// </summary>
	IEnumerator RefreshSites(){
		_titleText.text = _chapter.name;
		_tableView.dataSource = this;
		yield return new WaitForSeconds (0.02f);
		_scrollRect.DOVerticalNormalizedPos (0.999f, 0.01f);
		_scrollRect.DOVerticalNormalizedPos (1f, 0f);
	}

	public override void AddListener(){
		base.AddListener ();
		UIEventTrigger.Get (_backButton).onClick = OnClickBackButton;
		UIEventTrigger.Get (_helpButton).onClick = OnClickHelpButton;
	}

	public override void RemoveListener(){
		base.RemoveListener ();
		UIEventTrigger.Get (_backButton).onClick = null;
		UIEventTrigger.Get (_helpButton).onClick = null;
	}

	void OnClickBackButton(GameObject go){
	}

	void OnClickHelpButton(GameObject go){
		
	}

	void OnCombatEnd(List<AwardVO> vos)
	{
		GameUtil.ShowCombatAwards (vos, () => {
			GameUtil.ShowTaskTips();
		});
	}

	#region TableView DataSource
	/// <summary>
	/// A null site list gives an empty table rather than an exception.
	/// </summary>
	public int GetNumberOfRowsForTableView (TableView tableView)
	{
		if (_siteVOS != null) {
			return _siteVOS.Count;
		} else {
			return 0;
		}
	}
	
	public float GetHeightForRowInTableView (TableView tableView, int row)
	{
		return 320f;
	}
	
	/// <summary>
	/// Reuses a cell when the table offers one, or else clones the template. A clone is parented to
	/// the content without keeping world position, its scale is reset, and it is activated, because
	/// the template is inactive. InitComponent then binds the clone's own elements. The row indexes
	/// _siteVOS directly.
	/// </summary>
	public TableViewCell GetCellForRowInTableView (TableView tableView, int row)
	{
		SpecialStoryItem item = tableView.GetReusableCell (_specialStoryItem.reuseIdentifier) as SpecialStoryItem;
		
		if (item == null) {
			item = GameObject.Instantiate (_specialStoryItem);
			item.transform.SetParent(_scrollRect.content, false);
			item.transform.localScale = Vector3.one;
			item.gameObject.SetActive (true);
			item.InitComponent ();
		}
		item.name = "storyItem" + row;
		item.UpdateItem (_siteVOS [row]);
		return item;
	}
	#endregion
}
