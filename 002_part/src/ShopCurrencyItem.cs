/*
 * Shows one currency product in the shop list. InitComponent takes the first image and the first
 * two texts from the component lists, and UpdateItem stores the product and fills in its icon,
 * price text and comma-grouped amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCurrencyItem : CustomComponent {

	private Image shopCurrencyImage;
	private UIText priceText;
	private UIText amountText;

	public Product product;

	protected override void InitComponent() {
		base.InitComponent();
		shopCurrencyImage = this.uiComponents.images[0];
		priceText  = this.uiComponents.texts[0] as UIText;
		amountText = this.uiComponents.texts[1] as UIText;
	}

	public void UpdateItem(Product product) {
		// The stored product is what ShopView reads when this item is clicked.
		this.product = product;
		UIUtils.SetTSSprite(shopCurrencyImage, product.goodsIcon);
		priceText.text = product.displayText;
		amountText.text = product.amount.ToString("N0");
	}
}
