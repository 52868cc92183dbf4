/*
 * Models a purchasable shop item. It is built by pairing a payment-server topup option with a
 * local shop entry or a promotion, and its price fields are then overwritten by store data.
 */
using System.Collections.Generic;

public class Product {
  public int iapId { get; set; }

  public int gameOptionId { get; set; }

  public string productId { get; set; }

  public int topupOptionId { get; set; }

  public string name { get; set; }

  public int sn { get; set; }

  public string currency { get; set; }

  public string paymentGateway { get; set; }

  public string paymentMethod { get; set; }

  public long amount { get; set; }

  public float price { get; set; }

  public IapType iapType { get; set; }

  public string goodsIcon { get; set; }

  public string displayText { get; set; }

  public string description { get; set; }
  public Product() {
  }

  /// <summary>
  /// Merges two sources. Ids, price and payment routing come from the topup option, while name,
  /// ordering, total amount, icon and type come from the shop entry. The code reads
  /// shopIap.resource.icon1 directly, so every entry paired here needs a resource.
  /// </summary>
  public static Product Initialize(TopupOption option, ShopIap shopIap) {
    var product = new Product {
      gameOptionId = option.gameOptionId,
      iapId = shopIap.id,
      topupOptionId = option.id,
      productId = option.productId,
      name = shopIap.name,
      sn = shopIap.sn,
      price = option.amount,
      amount = shopIap.GetTotalAmount(),
      displayText = option.displayText,
      description = shopIap.description,
      goodsIcon = shopIap.resource.icon1,
      paymentGateway = option.paymentGateway,
      paymentMethod = option.paymentMethod,
      iapType = shopIap.iapType
    };

    return product;
  }

  /// <summary>
  /// Called by Payment after productId and payment method match a store product. It replaces the
  /// server's price and display text with the store's values and sets currency from priceLocal.
  /// </summary>
  public void UpdateByThirdParty(ThirdProduct thirdProduct) {
    currency = thirdProduct.priceLocal;
    displayText = thirdProduct.priceTag;
    price = thirdProduct.price;
  }
}

/// <summary>
/// 活动商店产品
/// </summary>
public class PromotionProduct : Product {
  public PromotionProduct() {
  }
  public Dictionary<string, Acquisition> awards { get; set; }
  public long endTime { get; set; }
  public string imageUrl { get; set; }

  /// <summary>
  /// The promotion form of Product.Initialize: iapId is the promotion id and amount stays 0.
  /// </summary>
  public static PromotionProduct Initialize(TopupOption option, ShopPromotion shopPromotion) {
    var promotionProduct = new PromotionProduct {
      gameOptionId = option.gameOptionId,
      iapId = shopPromotion.id,
      topupOptionId = option.id,
      productId = option.productId,
      name = shopPromotion.name,
      sn = shopPromotion.sn,
      price = option.amount,
      displayText = option.displayText,
      description = shopPromotion.description,
      paymentGateway = option.paymentGateway,
      paymentMethod = option.paymentMethod,
      iapType = IapType.Promotion,
      awards = shopPromotion.awards,
      endTime = shopPromotion.endTime
    };

    // Empty icon or image strings leave the field unset instead of overwriting it.
    if(shopPromotion.resource != null) {
      if(!string.IsNullOrEmpty(shopPromotion.resource.icon1)) {
        promotionProduct.goodsIcon = shopPromotion.resource.icon1;
      }
      if(!string.IsNullOrEmpty(shopPromotion.resource.image)) {
        promotionProduct.imageUrl = shopPromotion.resource.image;
      }
    } else {
      // Without an attached resource, the icon and image are looked up by the promotion's resource
      // code.
      var res = DataHelper.GetResource(shopPromotion.resourceCode);
      promotionProduct.goodsIcon = res.icon1;
      promotionProduct.imageUrl = res.image;
    }

    return promotionProduct;
  }
}
