/*
 * Shows one promotion in a dialog. The dialog is opened with a list of promotions, and only the
 * first one is displayed. On entry it fills in the title, the two description parts and the buy
 * label. It then starts a per-second countdown and clones hidden award templates, one per award.
 * On exit it destroys those clones and stops the tick, so the next entry starts empty. Buying
 * closes the dialog and passes the promotion to the shop view model, unless the countdown has
 * already run out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopPromotionView : Dialog {

	public const string UI_RES_NAME = "ShopPromotionPanel";

	private UIButton _returnBtn;
	private UIButton _buyBtn;

	private UIText _titleText;
	private UIText _endTimeText;

	private UIText _desText;
	private UIText _contentText;

	private UIText _extraText;

	private GameObject _desLayout;
	private GameObject _tipsLayout;
	private GameObject _extraAwardLayout;

	/// <summary>
	/// These lists hold the award clones created by CreateExtraAward, so ClearAwards can destroy
	/// them on exit.
	/// </summary>
	private List<ArticleItem> _articleItemList = new List<ArticleItem>();
	private List<HeroHeadItem> _heroHeadItemList = new List<HeroHeadItem>();

	/// <summary>
	/// Hidden templates. Each award clones one of them under the extra-award layout.
	/// </summary>
	private HeroHeadItem _heroHeadItem;
	private ArticleItem _articleItem;

	private ShopViewModel _viewModel;

	private List<PromotionProduct> _promotionProducts;

	private PromotionProduct _currentPromotion;

	/// <summary>
	/// Set false when RefreshTimeItem finds the promotion has ended. The buy click is then ignored.
	/// </summary>
	private bool _canBuy = true;

	public override void Init() {
		base.Init();
		this.dispose = true;
		InitComponent();
		_viewModel = Game.ViewModelManager.shopViewModel;
	}

	private void InitComponent() {
		_returnBtn = this.uiComponents.buttons[0] as UIButton;
		_returnBtn.buttonText.text = Game.LOC_TEXT("BTN_04");
		_buyBtn = this.uiComponents.buttons[1] as UIButton;

		_endTimeText = this.uiComponents.texts[0] as UIText;
		_titleText = this.uiComponents.texts[1] as UIText;
		_desText = this.uiComponents.texts[2] as UIText;
		_contentText = this.uiComponents.texts[3] as UIText;
		_extraText = this.uiComponents.texts[4] as UIText;
		_extraText.text = Game.LOC_TEXT("SHOP_VIEW_03");

		_desLayout = this.uiComponents.objs[0];
		_extraAwardLayout = this.uiComponents.objs[1];

		_heroHeadItem = this.uiComponents.objs[2].AddComponent<HeroHeadItem>();
		_heroHeadItem.Initialize();
		_heroHeadItem.gameObject.SetActive(false);

		_articleItem = this.uiComponents.objs[3].AddComponent<ArticleItem>();
		_articleItem.Initialize();
		_articleItem.gameObject.SetActive(false);

		CreateDesLayout();
	}

	/// <summary>
	/// Builds the fixed three-line description. The layout's first child text gets the first
	/// string, and a copy of that text is added under the same parent for each remaining string, so
	/// the lines appear in list order.
	/// </summary>
	private void CreateDesLayout() {
		List<string> contents = new List<string>();
		contents.Add(Game.LOC_TEXT("SHOP_DES_01"));
		contents.Add(Game.LOC_TEXT("SHOP_DES_02"));
		contents.Add(Game.LOC_TEXT("SHOP_DES_03"));

		UIText desText = _desLayout.transform.GetChild(0).GetComponent<UIText>();
		desText.text = contents[0];

		for (int i = 1; i < contents.Count; i ++) {
			UIText copyDesText = GameObject.Instantiate<UIText>(desText, this._desLayout.transform, false);
			copyDesText.text = contents[i];
		}
	}

	public override void OnEnter() {
		base.OnEnter();
		if (this.data != null) {
			// The data must be a List<PromotionProduct> with at least one entry, because index 0
			// is read without a check.
			_promotionProducts =  this.data as List<PromotionProduct>;
			_currentPromotion = _promotionProducts[0];
			RefreshPromotionView();
		}
	}

	public override void AddListener() {
		base.AddListener();
		UIEventTrigger.Get(_returnBtn).onClick = OnClickReturn;
		UIEventTrigger.Get(_buyBtn).onClick = OnClickBuyButton;
	}

	public override void RemoveListener() {
		base.RemoveListener();
	}

	public override void OnExit() {
		base.OnExit();
		// Destroying the clones here keeps CreateExtraAward from stacking a second set on the next
		// entry. Stopping the tick keeps the countdown from updating a closed view.
		ClearAwards();
		TickUtil.StopPerSecondTick(RefreshTimeItem);
	}

	private void ClearAwards() {
		if (!_heroHeadItemList.IsEmpty()) {
			for (int i = 0; i < _heroHeadItemList.Count; i ++) {
				GameObject.Destroy(_heroHeadItemList[i].gameObject);
			}
			_heroHeadItemList.Clear();
		}
		if (!_articleItemList.IsEmpty()) {
			for (int i = 0; i < _articleItemList.Count; i ++) {
				GameObject.Destroy(_articleItemList[i].gameObject);
			}
			_articleItemList.Clear();
		}
	}

	private void OnClickReturn(GameObject go) {
		Close();
	}

	private void OnClickBuyButton(GameObject go) {
		if (!_canBuy) return;
		// The dialog closes before the purchase request is made.
		Close();
		_viewModel.BuyCrystal(_currentPromotion);
	}

	private void RefreshPromotionView() {
		_titleText.text = _currentPromotion.name;
		// Both texts start hidden and are shown only for the parts that exist. For example, "A;B"
		// shows A and B, "A" shows only A, and any part after the second is ignored. Split always
		// returns at least one element, so a non-null description always shows the first text,
		// even when it is empty.
		_desText.gameObject.SetActive(false);
		_contentText.gameObject.SetActive(false);
		if (_currentPromotion.description != null) {
			var descriptions = _currentPromotion.description.Split(';');
			if (descriptions.Length > 0) {
				_desText.gameObject.SetActive(true);
				_desText.text = descriptions[0];
			}
			if (descriptions.Length > 1) {
				_contentText.gameObject.SetActive(true);
				_contentText.text = descriptions[1];
			}
		}

		_buyBtn.buttonText.text = _currentPromotion.displayText;
		RefreshTime();
		CreateExtraAward();
	}

	private void CreateExtraAward() {
		foreach (var pair in _currentPromotion.awards) {
			var acquisition = pair.Value;
			var awardVO = AwardVO.Initialize(acquisition);

			// Type 3 uses the hero-head template, and types 1 and 4 use the article template. Any
			// other type gets no entry.
			if (awardVO.awardType == 3) {
				HeroHeadItem copyHeroHeadItem = GameObject.Instantiate<HeroHeadItem>(_heroHeadItem, _extraAwardLayout.transform, false);
				copyHeroHeadItem.gameObject.SetActive(true);
				copyHeroHeadItem.UpdateAwardHero(awardVO);
				_heroHeadItemList.Add(copyHeroHeadItem);
			}
			else if (awardVO.awardType == 1 || awardVO.awardType == 4) {
				ArticleItem copyArticleItem = GameObject.Instantiate<ArticleItem>(_articleItem, _extraAwardLayout.transform, false);
				copyArticleItem.gameObject.SetActive(true);
				copyArticleItem.RefreshArticleItem(awardVO);
				_articleItemList.Add(copyArticleItem);
			}
		}
	}

	private void RefreshTime() {
		// Stopping first stops a repeat call from registering the callback twice. Calling once
		// right away fills the text without waiting for the first tick.
		TickUtil.StopPerSecondTick(RefreshTimeItem);
		RefreshTimeItem();
		TickUtil.TickPerSecond(RefreshTimeItem);
	}

	private void RefreshTimeItem() {
		long secondes = 0;
		long endTime = 0;
		endTime = this._currentPromotion.endTime;
		// endTime is compared with TimeUtil.ServerMilliseconds, and the difference is what
		// FormatCountdown receives.
		secondes = endTime - TimeUtil.ServerMilliseconds;
		// Once time is up, the dialog shows the ended text, blocks buying and stops its own tick.
		if (secondes <= 0) {
			secondes = 0;
			_endTimeText.text = Game.LOC_TEXT("SHOP_VIEW_05");
			_canBuy = false;
			TickUtil.StopPerSecondTick(RefreshTimeItem);
			return;
		}

		var times = TimeUtil.FormatCountdown(secondes);
		_endTimeText.text = Game.LOC_TEXT("SHOP_VIEW_04", times);
	}
}
