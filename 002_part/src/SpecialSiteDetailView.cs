/*
 * Shows the details of one special site in a dialog: its name, victory conditions, stamina cost
 * and rewards, with attack and back buttons. Init takes the shared site detail view model and
 * binds the UI components by fixed index, then sets the static localized labels once. Each OnEnter
 * reads the dialog's data as a site id, fetches that site's detail VO from the view model and
 * refreshes the header, conditions, cost and rewards from it. Attack closes the dialog and hands
 * the cached VO to the view model to start combat.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialSiteDetailView : Dialog {

	public const string UI_RES_NAME = "SiteDetailPanel";
	
	UIText _siteNameText;
	UIText _passLabel;
	UIText _passContent;
	UIText _awardLabel;
	
	UIText _passAwardLabel;
	IconText _awardContent;
	IconText _costText;
	
	UIButton _attackBtn;
	UIButton _backBtn;
	
	SiteDetailVO _siteDetailVo;


	SiteDetailViewModel _viewModel;
	public SpecialSiteDetailView(){
		
	}

	public override void Init(){
		base.Init ();
		dispose = true;
		_viewModel = Game.ViewModelManager.siteDetailViewModel;
		InitComponent ();
	}

	/// <summary>
	/// The indexes must follow the order of the prefab's UIComponents lists; slots 4 and 5 are cast
	/// to IconText, and an "as" cast to the wrong type leaves the field null.
	/// </summary>
	void InitComponent(){
		_siteNameText = uiComponents.texts [0] as UIText;
		_passLabel = uiComponents.texts [1] as UIText;
		_passContent = uiComponents.texts [2] as UIText;
		_awardLabel = uiComponents.texts [3] as UIText;
		_awardContent = uiComponents.texts [4] as IconText;
		_costText = uiComponents.texts [5] as IconText;
		_passAwardLabel = uiComponents.texts [6] as UIText;

		_attackBtn = uiComponents.buttons [0] as UIButton;
		_backBtn = uiComponents.buttons [1] as UIButton;

		InitializeLabels ();
	}

	void InitializeLabels(){
		_passLabel.text = Game.LOC_TEXT ("SITE_TEXT_01");
		_awardLabel.text = Game.LOC_TEXT ("SITE_TEXT_02");
		_passAwardLabel.text = Game.LOC_TEXT ("SITE_TEXT_06");

		// Each button's caption is the first UIText found under the button.
		UIText attackBtnText = _attackBtn.transform.GetComponentInChildren<UIText> ();
		attackBtnText.text = Game.LOC_TEXT ("BTN_06");

		UIText backBtnText = _backBtn.transform.GetComponentInChildren<UIText> ();
		backBtnText.text = Game.LOC_TEXT ("BTN_04");
	}

	public override void OnEnter(){
		base.OnEnter ();
		UpdateView ();
	}

	public override void AddListener(){
		base.AddListener ();
		UIEventTrigger.Get (_backBtn).onClick = OnBackBtnClick;
		UIEventTrigger.Get (_attackBtn).onClick = OnAttackBtnClick;
	}

	void UpdateView(){
		// data must hold a boxed int site id, because the unboxing cast throws for any other type
		// or for null.
		int siteId = (int)data;
		_siteDetailVo = _viewModel.GetSiteDetailVo (siteId);

		UpdateHeadInfo ();
		UpdatePassLabels ();
		UpdateCostLabel ();
		UpdateRewardContentText ();
	}

	void UpdateHeadInfo(){
		_siteNameText.text = _siteDetailVo.name;
	}
	 
	/// <summary>
	/// Joins the localized victory conditions with newlines, each formatted with the round limit;
	/// for keys A and B this gives "A\nB". The ternary keeps a newline off the front, and an empty
	/// list yields "&lt;size&gt;&lt;/size&gt;".
	/// </summary>
	void UpdatePassLabels(){
		List<string> victoryConditions = _siteDetailVo.victoryConditions;
		string condition = string.Empty;
		victoryConditions.ForEach(str =>{
			condition = !string.IsNullOrEmpty(condition) ? condition + "\n" + Game.LOC_TEXT(str, _siteDetailVo.roundLimit) : 
				condition + Game.LOC_TEXT(str, _siteDetailVo.roundLimit);
		});
		_passContent.text = "<size>"+ condition +"</size>";
	}


	/// <summary>
	/// A passed site hides the award label and content and shows only the pass award label.
	/// Otherwise each reward adds an inline image tag, so icon x with amount 5 becomes "&lt;img
	/// src=x scale=0.5 /&gt; 5", and the tags are concatenated with no separator.
	/// </summary>
	void UpdateRewardContentText(){
		if (_siteDetailVo.status == GameConstant.ACTOR_SITE_STATUS_PASS) {
			_awardLabel.gameObject.SetActive(false);
			_awardContent.gameObject.SetActive(false);
			_passAwardLabel.gameObject.SetActive (true);
		} else {
			_passAwardLabel.gameObject.SetActive (false);
			List<AwardVO> rewardList = _siteDetailVo.rewardList;
			_awardContent.StyleName = "1_60_C001_4_C002";
			string rewardContent = string.Empty;
			rewardList.ForEach (vo => {
				rewardContent += string.Format ("<img src={0} scale=0.5 /> {1}", vo.icon, vo.amount);
			});
			_awardContent.text = rewardContent;
			_awardLabel.gameObject.SetActive(true);
			_awardContent.gameObject.SetActive(true);
		}
	}


	void UpdateCostLabel(){
		string costStr = Game.LOC_TEXT("STIE_TEXT_04", _siteDetailVo.costVo.icon, _siteDetailVo.costVo.amount);
		_costText.StyleName = "1_40_C005_0_C005";
		_costText.text = costStr;
	}

	/// <summary>
	/// Uses the VO cached by UpdateView, so attacking relies on OnEnter having run first.
	/// </summary>
	void OnAttackBtnClick(GameObject go){
		Close ();
		_viewModel.StartCombat (_siteDetailVo);
	}

	void OnBackBtnClick(GameObject go){
		Close ();
	}
}
