/*
 * Asks the player to confirm buying one product. On entry it shows the product's icon, a localized
 * title built from the product name, the description and the price label. Confirm closes the
 * dialog, tags the account SDK with "add_payment_info" and starts the purchase through the shop
 * view model. Return tags "purchase_canceled" and only closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPurchaseConfirmView : Dialog {

	public const string UI_RES_NAME = "ShopPurchaseConfirmPanel";

	private Image _goodsImage;
	private UIText _titleNameText;
	private UIText _amountText;
	private UIButton _returnButton;
	private UIButton _confirmButton;

	private Product _product;

	private ShopViewModel _viewModel;

	public override void Init() {
		base.Init();
		InitComponent();
		_viewModel = Game.ViewModelManager.shopViewModel;
	}

	private void InitComponent() {
		_goodsImage = this.uiComponents.images[0];
		_titleNameText = this.uiComponents.texts[0] as UIText;
		_amountText = this.uiComponents.texts[1] as UIText;
		_confirmButton = this.uiComponents.buttons[0] as UIButton;
		_returnButton = this.uiComponents.buttons[1] as UIButton;
		_returnButton.buttonText.text = Game.LOC_TEXT("BTN_04");
	}

	public override void OnEnter() {
		base.OnEnter();
		// The data must be a Product. Any other value gives null here, and RefreshShopCurrency
		// then fails when it reads it.
		this._product = this.data as Product;
		RefreshShopCurrency();
	}

	private void RefreshShopCurrency() {
		UIUtils.SetTSSprite(_goodsImage, _product.goodsIcon);
		_titleNameText.text = Game.LOC_TEXT("SHOP_VIEW_02", _product.name);
		_amountText.text = _product.description;
		_confirmButton.buttonText.text = _product.displayText;
	}

	public override void AddListener() {
		base.AddListener();
		UIEventTrigger.Get(_returnButton).onClick = OnClickReturnButton;
		UIEventTrigger.Get(_confirmButton).onClick = OnClickConfirmButton;
	}

	public override void RemoveListener() {
		base.RemoveListener();
		UIEventTrigger.Get(_returnButton).onClick = null;
		UIEventTrigger.Get(_confirmButton).onClick = null;
	}

	public override void OnExit() {
		base.OnExit();
		// Clears the goods image on exit, so the next product does not briefly show the old icon.
		UIUtils.SetLucidSprite(_goodsImage);
	}

	private void OnClickReturnButton(GameObject go) {
		Game.sdk.accountSdk.SetExtData("purchase_canceled");
		Close();
	}

	private void OnClickConfirmButton(GameObject go) {
		// The dialog closes before the SDK tag is set and the purchase begins.
		Close();
		Game.sdk.accountSdk.SetExtData("add_payment_info");
		_viewModel.BuyCrystal(_product);
	}
}
