/*
 * Runs the main shop screen. On entry it requests the dashboard, shows the crystal balance and
 * loads the product list into a pool of currency items cloned from one template. Item clicks open
 * the purchase confirmation with that item's product. Promotions arrive through a view-model
 * callback. They enable the chest animation and can open the all-promotions view once per entry.
 * The chest click opens that view again, or an alert when there are none. View-model events keep
 * the balance, the landlady animation and the award popups in step while the listeners are
 * attached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using SRF;

public class ShopView : BaseView {

	public const string UI_RES_NAME = "ShopPanel";

	private UIText _shopTitleText;
	private UIText _crystalAmountText;

	private Image _chestImage;
	private Image _arenaImage;
	private Image _leftFruitImage;

	private GameObject _landladySpine;
	private GameObject _layout;
	private ShopCurrencyItem _shopCurrencyItem;
	private Animator _chestAnimator;

	private ShopViewModel _viewModel;

	private List<ShopCurrencyItem> _shopCurrencyItems = new List<ShopCurrencyItem>();
	private List<Product> _products;
	private List<PromotionProduct> _promotionProducts;

	/// <summary>
	/// When true, the first non-empty promotion list opens the all-promotions view automatically,
	/// and then the flag is cleared. It is reset to true on every entry, unless the entry data says
	/// otherwise.
	/// </summary>
	private bool _isAutoOpenChest = true;

	public override void Init() {
		base.Init();
		this.dispose = true;
		InitComponent();
		_viewModel = Game.ViewModelManager.shopViewModel;
		_shopTitleText.text = Game.LOC_TEXT("SHOP_VIEW_01");
	}

	private void InitComponent() {
		_shopTitleText = this.uiComponents.texts[0] as UIText;
		_crystalAmountText = this.uiComponents.texts[1] as UIText;
		_landladySpine = this.uiComponents.objs[2];
		_arenaImage = this.uiComponents.images[0];
		_chestImage = this.uiComponents.images[1];
		_leftFruitImage = this.uiComponents.images[2];

		_layout = this.uiComponents.objs[0];
		_shopCurrencyItem = this.uiComponents.objs[1].AddComponent<ShopCurrencyItem>();
		_shopCurrencyItem.Initialize();
		_shopCurrencyItem.gameObject.SetActive(false);
		// The template is the list's first element, so on the first fill it shows products[0] and
		// clones cover the rest.
		_shopCurrencyItems.Add(_shopCurrencyItem);

		_chestImage.gameObject.SetActive(true);
		_chestAnimator = _chestImage.GetComponent<Animator>();

		UIEventTrigger.Get(_shopCurrencyItem).onClick = OnClickShopCurrencyItem;
	}

	public override void OnEnter() {
		base.OnEnter();
		_isAutoOpenChest = true;
		if (this.data != null) {
			// Any data given must be a bool, because it is unboxed directly.
			_isAutoOpenChest = (bool)this.data;
		}
		Game.ViewManager.ShowView<MainButtonView>(MainButtonType.MAIN_STORE, false);
		_viewModel.GetShopDashboard();
		RefreshActorMoney();
		ShowProducts();
	}

	public override void AddListener() {
		base.AddListener();
		_viewModel.MoneyChangeCallBack += RefreshActorMoney;
		_viewModel.BuySuccessed += OnBuySuccessed;
		_viewModel.GetPromotionCallback += RefreshPromotions;
		var skeletonGraphic = _landladySpine.GetComponent<SkeletonGraphic>();
		skeletonGraphic.AnimationState.Complete += PlayLandLadyPlayAnimationEnd;
		_viewModel.SynActorChangeCallback += SynActorChangeCallback;
		UIEventTrigger.Get(_chestImage).onClick = OnClickChest;
	}

	public override void RemoveListener() {
		base.RemoveListener();
		_viewModel.MoneyChangeCallBack -= RefreshActorMoney;
		_viewModel.BuySuccessed -= OnBuySuccessed;
		_viewModel.GetPromotionCallback -= RefreshPromotions;
		var skeletonGraphic = _landladySpine.GetComponent<SkeletonGraphic>();
		skeletonGraphic.AnimationState.Complete -= PlayLandLadyPlayAnimationEnd;
		_viewModel.SynActorChangeCallback -= SynActorChangeCallback;
		UIEventTrigger.Get(_chestImage).onClick = null;
	}

	public override void OnExit() {
		base.OnExit();
		// Empties the pool and destroys the layout's children, so the next entry builds fresh
		// clones.
		_shopCurrencyItems.Clear();
		_layout.transform.DestroyChildren();
	}

	private void RefreshActorMoney() {
		_crystalAmountText.text = _viewModel.GetCrystal().ToString("N0");
	}

	private void ShowProducts() {
		_viewModel.LoadProducts((products) => {
			_products = products;
			RefreshShopCurrencyItems();
		});
	}

	private void RefreshProducts() {
		_viewModel.ReloadProducts((products) => {
			RefreshShopCurrencyItems();
		});
	}

	private void RefreshShopCurrencyItems() {
		// The inner loop creates exactly the shortfall, so the outer loop finishes in one pass.
		// For example, 1 item and 5 products gives n = 4 clones.
		while (_shopCurrencyItems.Count < _products.Count) {
			for (int i = 0, n = _products.Count - _shopCurrencyItems.Count; i < n; i ++) {
				ShopCurrencyItem copyItem = GameObject.Instantiate<ShopCurrencyItem>(_shopCurrencyItem, _layout.transform, false);
				copyItem.Initialize();
				copyItem.gameObject.SetActive(true);
				_shopCurrencyItems.Add(copyItem);
				UIEventTrigger.Get(copyItem).onClick = OnClickShopCurrencyItem;
			}
		}
		
		for (int i = 0; i < _shopCurrencyItems.Count; i ++) {
			// Items beyond the product count lose their product and are hidden rather than
			// destroyed, so a later, longer list can reuse them.
			if (i < _products.Count) {
				_shopCurrencyItems[i].UpdateItem(_products[i]);
				_shopCurrencyItems[i].gameObject.SetActive(true);
			} else {
				_shopCurrencyItems[i].product = null;
				_shopCurrencyItems[i].gameObject.SetActive(false);
			}
		}
	}

	private void RefreshPromotions(List<PromotionProduct> promotions) {
		_promotionProducts = promotions;
		// An empty list stops the chest animation. A non-empty one restarts it and may open the
		// promotions view once.
		if (promotions.IsEmpty()) {
			_chestAnimator.enabled = false;
			return;
		}
		_chestAnimator.enabled = true;
		if (_isAutoOpenChest) {
			Game.ViewManager.ShowView<ShopAllPromotionView>(_promotionProducts, false);
			_isAutoOpenChest = false;
		}
	}

	private void OnClickShopCurrencyItem(GameObject go) {
		ShopCurrencyItem item = go.GetComponent<ShopCurrencyItem>();
		Game.ViewManager.ShowView<ShopPurchaseConfirmView>(item.product);
	}

	private void OnClickChest(GameObject go) {
		// With no promotions, the chest shows an alert with a single localized button instead.
		if (!_promotionProducts.IsEmpty()) {
			Game.ViewManager.ShowView<ShopAllPromotionView>(_promotionProducts);
		} else {
			var alertView = Game.ViewManager.ShowView<AlertView>();
			alertView.SetContent(Game.LOC_TEXT("SHOP_VIEW_06")).SetBlueLabel(Game.LOC_TEXT("BTN_01"));
		}
	}

	/// <summary>
	/// Plays the one-shot "buy" animation. The Complete handler then switches back to the looping
	/// "stand".
	/// </summary>
	private void OnBuySuccessed() {
		var skeletonGraphic = _landladySpine.GetComponent<SkeletonGraphic>();
		skeletonGraphic.AnimationState.SetAnimation(0, "buy", false);
	}

	private void PlayLandladyBuyAnimation() {
		var skeletonGraphic = _landladySpine.GetComponent<SkeletonGraphic>();
		skeletonGraphic.AnimationState.SetAnimation(0, "buy", false);
	}

	/// <summary>
	/// This runs for every completed animation, including each loop of "stand", and each time it
	/// sets "stand" again.
	/// </summary>
	private void PlayLandLadyPlayAnimationEnd(TrackEntry entry) {
		var skeletonGraphic = _landladySpine.GetComponent<SkeletonGraphic>();
		skeletonGraphic.AnimationState.SetAnimation(0, "stand", true);
	}

	/// <summary>
	/// Turns each acquisition into an AwardVO and shows them together. Nothing is shown when
	/// acquisitions is null.
	/// </summary>
	private void SynActorChangeCallback(ActorChanges changes) {
		if (changes.acquisitions != null) {
			var awards = new List<AwardVO>();
			changes.acquisitions.ForEach((acquisition) => {
				awards.Add(AwardVO.Initialize(acquisition));
			});
			GameUtil.ShowCombatAwards(awards);
		}
	}

}
