/*
 * Shows a site's detail dialog before combat. The site id arrives as entry data, and the view
 * model turns it into a SiteDetailVO. That object feeds the name, the victory conditions, the cost
 * and either the reward list or the passed label. Attack closes the dialog and starts combat with
 * that object. Back only closes it. The update steps are virtual or protected, so subclasses can
 * replace parts of the display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SiteDetailView : Dialog {

	public const string UI_RES_NAME = "SiteDetailPanel";

	protected Text _siteNameText;

	protected Text _passLabel;
	protected Text _passContent;

	protected Text _awardLabel;

	protected Text _passAwardLabel;

	protected IconText _awardContent;

	protected IconText _costText;

	protected Image _starImg;

	protected Image _enemyImage;

	protected Image _bgImage;

	protected Button _attackBtn;

	protected Button _backBtn;

	protected GameObject _weaponGroup;

	protected SiteDetailViewModel _viewModel;

	protected SiteDetailVO _siteDetailVo;

	public override void Init() {
		base.Init();
		this.dispose = true;
		_viewModel = Game.ViewModelManager.siteDetailViewModel;
		InitComponent();
	}

	private void InitComponent() {
		// The fields are typed as Text, but the components are cast to UIText or IconText. A
		// component of another type leaves the field null.
		_siteNameText = this.uiComponents.texts[0] as UIText;
		_passLabel = this.uiComponents.texts[1] as UIText;
		_passContent = this.uiComponents.texts[2] as UIText;
		_awardLabel = this.uiComponents.texts[3] as UIText;
		_awardContent = this.uiComponents.texts[4] as IconText;
		_costText = this.uiComponents.texts[5] as IconText;

		_passAwardLabel = this.uiComponents.texts[6] as UIText;

		_attackBtn = this.uiComponents.buttons[0] as UIButton;
		_backBtn = this.uiComponents.buttons[1] as UIButton;

		InitializeLabels();
	}

	private void InitializeLabels() {
		// These styles are the starting ones. UpdateCostLabel replaces the cost style on every
		// update.
		_awardContent.StyleName = "1_32_C011_4_C002";
		_costText.StyleName = "1_36_C001_4_C002";

		_passLabel.text = Game.LOC_TEXT("SITE_TEXT_01");
		_awardLabel.text =  Game.LOC_TEXT("SITE_TEXT_02");
		_passAwardLabel.text = Game.LOC_TEXT("SITE_TEXT_06");

		Text attackBtnText = _attackBtn.transform.GetComponentInChildren<UIText>();
		attackBtnText.text =  Game.LOC_TEXT("BTN_06");
		Text backBtnText = _backBtn.transform.GetComponentInChildren<UIText>();
		backBtnText.text =  Game.LOC_TEXT("BTN_04");
	}

	public override void OnEnter() {
		base.OnEnter();
		UpdateView();
	}

	public virtual void UpdateView() {
		// The data must be a boxed int site id. A null or non-int value throws here.
		int siteId = (int)this.data;
		_siteDetailVo = _viewModel.GetSiteDetailVo(siteId);
		UpdateHeadInfo();
		UpdatePassLabels();
		UpdateCostLabel();
		UpdateRewardContentText();
	}

	protected virtual void UpdateHeadInfo() {
		_siteNameText.text = _siteDetailVo.name;
	}

	protected void UpdatePassLabels() {
		List<string> conditions = _siteDetailVo.victoryConditions;
		string condition = string.Empty;
		// Each condition key is localized with roundLimit as its argument, and the results are
		// joined by newlines. For example, keys A and B give "A'\nB'", and an empty list gives
		// empty text.
		conditions.ForEach((str) => {
			if (!string.IsNullOrEmpty(condition)) {
				condition = condition  + "\n" +  Game.LOC_TEXT(str, _siteDetailVo.roundLimit);
			} else {
				condition = condition + Game.LOC_TEXT(str, _siteDetailVo.roundLimit);
			}
		});
		_passContent.text = "<size>" + condition + "</size>";
	}

	protected virtual void UpdateRewardContentText() {
		// A passed site hides the reward list and shows only the passed-award label.
		if (_siteDetailVo.status == GameConstant.ACTOR_SITE_STATUS_PASS) {
			_awardLabel.gameObject.SetActive(false);
			_awardContent.gameObject.SetActive(false);
			_passAwardLabel.gameObject.SetActive(true);
		} else {
			_passAwardLabel.gameObject.SetActive(false);
			List<AwardVO> awards = _siteDetailVo.rewardList;
			// This style replaces the one set in InitializeLabels each time rewards are shown.
			_awardContent.StyleName = "1_60_C001_4_C002";
			string awardText = string.Empty;
			awards.ForEach((vo) => {
				// Each award adds an inline icon at half scale followed by its amount. For
				// example, icon x and amount 5 add "<img src=x scale=0.5 /> 5". Awards are
				// concatenated with no separator.
				awardText += string.Format("<img src={0} scale=0.5 /> {1}", vo.icon, vo.amount);
			});
			_awardContent.text = awardText;
			_awardLabel.gameObject.SetActive(true);
			_awardContent.gameObject.SetActive(true);
		}
	}

	protected void UpdateCostLabel() {
		// The cost icon and amount fill the localized cost template. The style is set here on
		// every update.
		string  costText = Game.LOC_TEXT("STIE_TEXT_04", _siteDetailVo.costVo.icon, _siteDetailVo.costVo.amount);
		_costText.StyleName = "1_40_C005_0_C005";
		_costText.text = costText;
	}

	protected virtual void OnAttackBtnClick(GameObject go) {
		// The dialog closes before combat starts.
		Close();
		_viewModel.StartCombat(_siteDetailVo);
	}

	protected virtual void OnBackBtnClick(GameObject go) {
		Close();
	}

	public override void AddListener() {
		base.AddListener();
		UIEventTrigger.Get(_attackBtn).onClick = OnAttackBtnClick;
		UIEventTrigger.Get(_backBtn).onClick = OnBackBtnClick;
		// Click sounds are bound in AddListener and unbound in RemoveListener, so each showing
		// binds them exactly once.
		Game.SoundManager.Binder.BindGameObjectClickSound(this._attackBtn.gameObject, "audio_fd_button_battlestart");
		Game.SoundManager.Binder.BindGameObjectClickSound(this._backBtn.gameObject, "audio_fd_button_cancel");
	}

	public override void RemoveListener() {
		base.RemoveListener();
		UIEventTrigger.Get(_attackBtn).onClick = null;
		UIEventTrigger.Get(_backBtn).onClick = null;
		Game.SoundManager.Binder.UnbindGameObjectAllSounds(this._attackBtn.gameObject);
		Game.SoundManager.Binder.UnbindGameObjectAllSounds(this._backBtn.gameObject);
	}

	public override void OnExit() {
		base.OnExit();
		// Clears the reward text, so the next site starts without the old rewards.
		_awardContent.text = string.Empty;
	}
}
