/*
 * Shows a confirmation dialog for merging one hero into another. Init binds the localized labels
 * and a hero head item. OnEnter reads the selected hero and target id from the dialog data and
 * displays that hero. Confirm asks the main hero view model to merge and closes only when its
 * callback fires, while return closes at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MergeConfirmView : Dialog
{
	public const string UI_RES_NAME = "MergeConfirmPanel";

	private UIButton _confirmButton;

	private UIButton _returnButton;

	private UIText _titleText;

	private UIText _describeText;

	private HeroHeadItem _heroHeadItem;

	private HeroHeadVO _selectHeroHeadVO;

	private long _targetId;

	private MainHeroViewModel _viewModel;

	public override void Init()
	{
		base.Init();
		dispose = true;
		_viewModel = Game.ViewModelManager.mainHeroViewModel;
		InitComponent();
	}

	private void InitComponent()
	{
		_titleText = uiComponents.texts[0] as UIText;
		_titleText.text = Game.LOC_TEXT("HERO_MERGE_VIEW_003");
		_describeText = (uiComponents.texts[1] as UIText);
		_describeText.text = Game.LOC_TEXT_N("HERO_MERGE_VIEW_004");
		_confirmButton = (uiComponents.buttons[0] as UIButton);
		_confirmButton.buttonText.text = Game.LOC_TEXT("BTN_12");
		_returnButton = (uiComponents.buttons[1] as UIButton);
		_returnButton.buttonText.text = Game.LOC_TEXT("BTN_04");
		_heroHeadItem = uiComponents.objs[0].AddComponent<HeroHeadItem>();
		_heroHeadItem.Initialize();
	}

	public override void OnEnter()
	{
		base.OnEnter();
		// Data must be an object array with the selected HeroHeadVO at index 0 and a boxed long
		// target id at index 1, or the indexing and unboxing throw.
		object[] args = data as object[];
		_selectHeroHeadVO = (args[0] as HeroHeadVO);
		_targetId = (long)args[1];
		_selectHeroHeadVO.isClick = false;
		_heroHeadItem.UpdateHeroHead(_selectHeroHeadVO, 1, 0);
	}

	public override void AddListener()
	{
		base.AddListener();
		UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirm;
		UIEventTrigger.Get(_returnButton).onClick = OnClickReturn;
	}

	public override void RemoveListener()
	{
		base.RemoveListener();
	}

	public override void OnExit()
	{
		base.OnExit();
		GameUtil.CleanHeroHeadWeaponSprites(base.gameObject);
	}

	private void OnClickConfirm(GameObject go)
	{
		long target = _targetId;
		long source = _selectHeroHeadVO.instanceId;
		// The selected hero is the source and the stored id is the target, and the dialog stays
		// open until the merge callback runs.
		_viewModel.MergeHero(target, source, delegate(ActorHero hero)
		{
			Close(null);
		});
	}

	private void OnClickReturn(GameObject go)
	{
		Close(null);
	}
}
