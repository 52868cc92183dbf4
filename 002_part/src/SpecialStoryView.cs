/*
 * Lists the player's special chapters in a scrolling table of hero cells. Init binds the
 * components, prepares a hidden SpecialStoryHeroItem template and adds a TableView. OnEnter shows
 * the companion views, fetches the chapter list once and calls Refresh. Refresh is also subscribed
 * to the view model's SpecialChapterChanged from AddListener until RemoveListener. It only
 * recounts the list fetched in OnEnter and reloads the table, without fetching again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SpecialStoryView : BaseView, ITableViewDataSource
{

	public const string UI_RES_NAME = "SpecialStoryPanel";

	UIText _titleText;
	UIButton _backButton;
	UIButton _helpButton;
	
	GameObject _specialStoryHeroItemObj;
	UnityEngine.UI.ScrollRect _scrollRect;
	TableView _tableView;
	
	SpecialStoryHeroItem _specialStoryHeroItem;
	
	SpecialStoryViewModel _viewModel;

	List<SpecialChapterVO> _chapterVOs;

	int _count;
	
	public override void Init()
	{
		base.Init ();
		dispose = true;
		InitComponent ();
		_viewModel = Game.ViewModelManager.specialStoryViewModel;
	}
	
	void InitComponent(){
		_titleText = uiComponents.texts [0] as UIText;
		_titleText.text = Game.LOC_TEXT ("SPECIAL_STORY_TEXT_01");
		_backButton = uiComponents.buttons[0] as UIButton;
		_helpButton = uiComponents.buttons[1] as UIButton;
		_scrollRect = uiComponents.scrollRects[0];
		_specialStoryHeroItemObj = uiComponents.objs[0];
		_specialStoryHeroItem = _specialStoryHeroItemObj.gameObject.AddComponent<SpecialStoryHeroItem>();
		_specialStoryHeroItem.InitComponent ();
		_specialStoryHeroItem.transform.SetParent (_scrollRect.transform);
		_specialStoryHeroItem.gameObject.SetActive (false);
		_tableView = _scrollRect.gameObject.AddComponent<TableView> ();
	}

	public override void OnEnter(){
		base.OnEnter ();
		Game.ViewManager.ShowView <CombatTeamsView> ();
		Game.ViewManager.ShowView <SpecialStoryTopView> ();
		Game.ViewManager.ShowView <MainButtonView> ();
		_chapterVOs = _viewModel.GetSpecialStoryActorChapters ();
		Refresh ();
	}

	/// <summary>
	/// The row count comes from _count rather than the list, so it is set before the coroutine
	/// assigns the data source. A null list gives 0 rows, so no cell reads from it.
	/// </summary>
	void Refresh(){
		if (_chapterVOs != null)
			_count = _chapterVOs.Count;
		else
			_count = 0;
		Game.Mono.StartCoroutine (RefreshChapters());
	}
	
	/// <summary>
	/// After setting the data source it waits 0.02 s, then tweens the scroll to 0.999 and then to
	/// 1, the top of the list.
	/// </summary>
	IEnumerator RefreshChapters(){
		_tableView.dataSource = this;
		yield return new WaitForSeconds (0.02f);
		_scrollRect.DOVerticalNormalizedPos (0.999f, 0.01f);
		_scrollRect.DOVerticalNormalizedPos (1f, 0f);
	}
	
	public override void AddListener(){
		base.AddListener ();
		UIEventTrigger.Get (_backButton).onClick = OnClickBackButton;
		UIEventTrigger.Get (_helpButton).onClick = OnClickHelpButton;
		// Must be paired with the removal in RemoveListener; otherwise the view model keeps
		// calling Refresh on this view after it is removed.
		_viewModel.SpecialChapterChanged += Refresh;
	}
	
	public override void RemoveListener(){
		base.RemoveListener ();
		UIEventTrigger.Get (_backButton).onClick = null;
		UIEventTrigger.Get (_helpButton).onClick = null;
		_viewModel.SpecialChapterChanged -= Refresh;
	}
	
	
	void OnClickBackButton(GameObject go){
	}
	
	void OnClickHelpButton(GameObject go){
		
	}

	#region TableView DataSource
	public int GetNumberOfRowsForTableView (TableView tableView)
	{
		return _count;
	}
	
	public float GetHeightForRowInTableView (TableView tableView, int row)
	{
		return 292f;
	}
	
	/// <summary>
	/// Reuses a cell or clones the inactive template. A clone is parented to the content without
	/// keeping world position, its scale is reset, and it is bound and then activated. The row
	/// indexes _chapterVOs, whose count set _count.
	/// </summary>
	public TableViewCell GetCellForRowInTableView (TableView tableView, int row)
	{
		SpecialStoryHeroItem item = tableView.GetReusableCell (_specialStoryHeroItem.reuseIdentifier) as SpecialStoryHeroItem;
		
		if (item == null) {
			item = GameObject.Instantiate (_specialStoryHeroItem);
			item.transform.SetParent(_scrollRect.content, false);
			item.transform.localScale = Vector3.one;
			item.InitComponent();
			item.gameObject.SetActive (true);
		}
		item.name = "storyItem" + row;
		item.UpdateItem (_chapterVOs[row]);
		return item;
	}
	#endregion
	
	
	public override void OnExit(){
		base.OnExit ();


	}
	
}
