/*
 * Builds the shop's product lists in stages. First, active local shop entries are paired with
 * topup options from the payment server. Those pairs are then matched against per-method product
 * lists from the platform payment SDK, whose price data overwrites the server's. Promotions go
 * through the same pairing and store matching, but start from a given promotion list and the topup
 * options already cached. Results are kept in static fields and passed to callbacks, which run
 * synchronously on a cache hit and otherwise after the asynchronous requests finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Static shop state shared by the normal and promotion flows. Promotion loading reuses the topup
/// options cached here by ReLoadProducts, so the normal shop must load first.
/// </summary>
public static class Payment {
  const string LOG_TAG = "TAG_PAYMENT : ";

  // Cache payment payment channels.
  static List<TopupOption> _options;

  //第三方全部产品列表
  static MethodsProductList _methodsProductList { get; set; }

  /// <summary>
  /// Local shop entries that passed CheckActive.
  /// </summary>
  static List<ShopIap> _shopIapList { get; set; }

  /// <summary>
  /// Normal-shop products grouped by shop entry id. FilterShopIap keys by gameOptionId, which
  /// matched shopIap.id, and FilterThirdPartyProductList keys by iapId. So both stages use the same
  /// key.
  /// </summary>
  static Dictionary<int, List<Product>> _products { get; set; }

  //活动商店
  static List<ShopPromotion> _promotions { get; set; }
  static Dictionary<int, List<PromotionProduct>> _promotionProducts { get; set; }
  /// <summary>
  /// On a cache hit the callback runs before this method returns. Otherwise it runs after the
  /// server and store requests complete.
  /// </summary>
  public static void LoadProducts(Action<Dictionary<int, List<Product>>> callback) {
    if(!_products.IsEmpty()) {
      callback(_products);
      return;
    }

    ReLoadProducts(callback);
  }

  /// <summary>
  /// Each early exit and the final path invoke the callback once, with an empty dictionary when
  /// local data or topup options are missing.
  /// </summary>
  public static void ReLoadProducts(Action<Dictionary<int, List<Product>>> callback) {
    var channel = GameConfig.Channel;
    var paymentMethods = channel.paymentMethods;
    var gateway = channel.paymentGateway;
    _shopIapList = LoadShopIapsFromLocal();

    if(_shopIapList.IsEmpty()) {
      callback(new Dictionary<int, List<Product>>());
      Log.Warn(LOG_TAG , "data from iap_money is empty !");
      return;
    }

    LoadTopupOptionsFromPaymentServer(gateway, paymentMethods, (topupOptions) => {
      _options = topupOptions;

      if(_options.IsEmpty()) {
        callback(new Dictionary<int, List<Product>>());
        Log.Warn(LOG_TAG, "topupoptions is null or empty!");
        return;
      }

      // This must be assigned before LoadProductListFromThirdParty, because GetProductIds reads
      // _products to decide which ids to ask the store for.
      _products = FilterShopIap();

      if(_products.IsEmpty()) {
        callback(_products);
        return;
      }

      LoadProductListFromThirdParty(paymentMethods, (dec) => {
        _methodsProductList = dec;

        if(_methodsProductList.data.IsEmpty()) {
          callback(_products);
          return;
        }

        // Products the store did not return for their payment method are dropped. For example,
        // products "p1"/"a" and "p2"/"a" with the store listing only "p1" under method "a" leave
        // only the "p1" product.
        _products = FilterThirdPartyProductList();
        callback(_products);
        Log.Debug("过虑第三方产品列表 ======>", JSON.Encode(_products));
      });
    });

  }

  //过虑产品的ShopIap，生成一个实际产品集合
  static Dictionary<int, List<Product>> FilterShopIap() {
    Dictionary<int, List<Product>> products = new Dictionary<int, List<Product>>();
    // For each option, takes the first shop entry whose id equals the option's gameOptionId.
    // Several options with the same gameOptionId but different payment methods produce several
    // products under one key. For example, options (7,"a") and (7,"b") with shop id 7 give
    // products[7] two entries.
    _options.ForEach(topupOption => {
      foreach(var shopIap in _shopIapList) {
        int gameOptionId = topupOption.gameOptionId;
        if(gameOptionId == shopIap.id) {
          if(!products.ContainsKey(gameOptionId)) {
            products[gameOptionId] = new List<Product>();
          }

          Product product = Product.Initialize(topupOption, shopIap);
          products[gameOptionId].Add(product);
          break;
        }
      }
    });
    return products;
  }

  //过虑第三方产品集合，生成一个完整产品集合
  static Dictionary<int, List<Product>> FilterThirdPartyProductList() {
    Dictionary<int, List<Product>> products = new Dictionary<int, List<Product>>();
    var methodsProductList = _methodsProductList.data;
    Log.Debug("thirdPartyProductList   ====> ", JSON.Encode(methodsProductList));
    // A product is kept when its productId equals the store key and its payment method equals the
    // list's method. It is updated in place, so the same Product instances move from the old
    // _products into the new dictionary.
    foreach(var method in methodsProductList.Keys) {
      ThirdPartyProductList thirdPartyProductList = methodsProductList[method];
      if(!thirdPartyProductList.noData) {
        Dictionary<string, ThirdProduct> thirdPartyProducts = thirdPartyProductList.productList;
        foreach(KeyValuePair<string, ThirdProduct> item in thirdPartyProducts) {
          foreach(KeyValuePair<int, List<Product>> productItem in _products) {
            var gameProducts = productItem.Value;
            foreach(var gameProduct in gameProducts) {

              Log.Debug("======>", item.Key, " ", gameProduct.productId, " ", thirdPartyProductList.method, " ", gameProduct.paymentMethod);

              if(item.Key == gameProduct.productId && thirdPartyProductList.method == gameProduct.paymentMethod) {
                ThirdProduct thirdProduct = item.Value;
                gameProduct.UpdateByThirdParty(thirdProduct);
                var id = gameProduct.iapId;

                if(!products.ContainsKey(id)) {
                  products[id] = new List<Product>();
                }

                products[id].Add(gameProduct);
                // This break leaves only the loop over one key's list. The same store product can
                // still match products under other keys.
                break;
              }
            }
          }
        }
      }
    }
    return products;
  }

  public static List<ShopIap> LoadShopIapsFromLocal() {
    var list = DataHelper.GetShopIaps();
    // Only entries passing CheckActive are sold. An empty result makes ReLoadProducts stop early.
    var entries = list.Where(entry => entry.CheckActive()).ToList();

    return entries;
  }

  public static void LoadTopupOptionsFromPaymentServer(string paymentGateway, string[] paymentMethods, Action<List<TopupOption>> callback) {
    // Stays null when the response fails or has no options, so the callback then receives null
    // rather than an empty list.
    List<TopupOption> topupOptions = null;

    GameService.TopupOptions(paymentGateway, GameData.actor.user.id,
      response => {
        if(GameUtil.CheckResponse(response, false)) {
          var board = response.message as TopupOptionBoard;
          if(board == null || board.options.IsEmpty()) {
            Log.Warn(LOG_TAG, "topup options is null or empty!");
          } else {
            topupOptions = board.FilterByPayments(paymentMethods);
          }

        } else {
          Log.Warn(LOG_TAG, "TopupOptions error:", response.error);
        }

        callback(topupOptions);
      }
    );
  }

  /// <summary>
  /// Queries the SDK one payment method at a time, starting the next request only in the previous
  /// one's callback. For example, ["a","b"] asks "a", then "b", then calls back once. Failed or
  /// empty results are skipped. An empty method array calls back immediately with an empty list.
  /// </summary>
  public static void LoadProductListFromThirdParty(string[] paymentMethods, Action<MethodsProductList> callback) {
    List<string> productIds = GetProductIds();
    Log.Debug("productids =====>", JSON.Encode(productIds));

    MethodsProductList methodsProductList = new MethodsProductList();
    var methods = paymentMethods.ToList();

    // Declared as null first so the lambda can call itself for the next method.
    Action ProductList = null;
    ProductList = () => {
      string payment = methods[0];
      // Consumes a copy of the method array, so the caller's array is left unchanged.
      methods.RemoveAt(0);

      Game.sdk.paymentSdk.ProductList(payment, productIds, sdkResult => {
        if(sdkResult.IsOK) {
          var thirdPartyProductList = sdkResult.result as ThirdPartyProductList;
          if(thirdPartyProductList != null && !thirdPartyProductList.noData) {
            methodsProductList.Add(payment, thirdPartyProductList);
          }
        }

        if(methods.Count > 0) {
          ProductList();
        } else {
          callback(methodsProductList);
        }
      });
    };

    if(methods.Count > 0) {
      ProductList();
    } else {
      callback(methodsProductList);
    }
  }

  /// <summary>
  /// Concatenates ids from both caches without removing duplicates, so an id used by two products
  /// is sent twice. Either cache may be null and is then skipped.
  /// </summary>
  public static List<string> GetProductIds() {
    List<string> productIds = new List<string>();
    Log.Debug("_products  =====>", JSON.Encode(_products));
    Log.Debug("_promotionProducts ======>", JSON.Encode(_promotionProducts));
    if(_products != null) {
      foreach(KeyValuePair<int, List<Product>> item in _products) {
        foreach(Product product in item.Value) {
          if(!string.IsNullOrEmpty(product.productId)) {
            productIds.Add(product.productId);
          }
        }
      }
    }

    if(_promotionProducts != null) {
      foreach(KeyValuePair<int, List<PromotionProduct>> item in _promotionProducts) {
        foreach(PromotionProduct product in item.Value) {
          if(!string.IsNullOrEmpty(product.productId)) {
            productIds.Add(product.productId);
          }
        }
      }
    }

    return productIds;
  }

  /// <summary>
  /// Gets the topup option.
  /// </summary>
  /// <returns>The topup option.</returns>
  /// <param name="optionId">Option identifier.</param>
  public static TopupOption GetTopupOption(int optionId, string payment) {
    // Returns the first option matching both id and payment method. It returns null when options
    // are not loaded or nothing matches.
    return _options != null?_options.Find(item => item.gameOptionId == optionId && item.paymentMethod == payment):null;
  }

  #region 活动商店

  /// <summary>
  /// The cached path keeps only the entries whose key is the id of one of the given promotions. For
  /// example, cached keys 5 and 7 with promotions [7] leave only 7. Id 0 is treated as no match. A
  /// promotion that is not cached reloads them all.
  /// </summary>
  public static void LoadPromotionProducts(List<ShopPromotion> promotions, Action<Dictionary<int, List<PromotionProduct>>> callback) {
    // TrueForAll is true for an empty promotion list. So with a non-empty cache, an empty list
    // takes this path and leaves an empty cache.
    if(!_promotionProducts.IsEmpty() && promotions.TrueForAll(promotion => _promotionProducts.ContainsKey(promotion.id))) {
      Dictionary<int, List<PromotionProduct>> products = new Dictionary<int, List<PromotionProduct>>();
      foreach(var item in _promotionProducts) {
        var key = 0;
        foreach(var promotion in promotions) {
          if(item.Key == promotion.id)
            key = item.Key;
        }
        if(key != 0) {
          products.Add(item.Key, item.Value);
        }
      }
      // Clearing empties the dictionary object passed to earlier callbacks, so a caller still
      // holding it sees it emptied.
      _promotionProducts.Clear();
      _promotionProducts = products;
      callback(_promotionProducts);
      return;
    }

    ReLoadPromotionProducts(promotions, callback);
  }

  public static void ReLoadPromotionProducts(List<ShopPromotion> promotions, Action<Dictionary<int, List<PromotionProduct>>> callback) {
    var channel = GameConfig.Channel;
    var paymentMethods = channel.paymentMethods;
    var gateway = channel.paymentGateway;
    // Replaces the stored promotion list even when the result turns out empty.
    _promotions = promotions;

    if(_promotions.IsEmpty()) {
      callback(new Dictionary<int, List<PromotionProduct>>());
      Log.Warn(LOG_TAG, "data from shopDashboard promotion is empty !");
      return;
    }

    // Promotions reuse the options loaded by the normal shop and do not ask the server themselves.
    if(_options.IsEmpty()) {
      callback(new Dictionary<int, List<PromotionProduct>>());
      Log.Warn(LOG_TAG, "topupoptions is null or empty!");
      return;
    }

    Dictionary<int, List<PromotionProduct>> promotionProducts = new Dictionary<int, List<PromotionProduct>>();
    // The same pairing as FilterShopIap, but against promotion ids. Each product's key is the
    // promotion id, which equals the option's gameOptionId.
    _options.ForEach(topupOption => {
      foreach(var shopPromotion in _promotions) {
        int promotionId = topupOption.gameOptionId;
        if(promotionId == shopPromotion.id) {
          if(!promotionProducts.ContainsKey(promotionId)) {
            promotionProducts[promotionId] = new List<PromotionProduct>();
          }

          PromotionProduct promotionProduct = PromotionProduct.Initialize(topupOption, shopPromotion);
          promotionProducts[promotionId].Add(promotionProduct);
          break;
        }
      }
    });

    _promotionProducts = promotionProducts;
    Log.Debug("promotion过滤topupOption =====>", JSON.Encode(_promotionProducts));

    if(_promotionProducts.IsEmpty()) {
      callback(_promotionProducts);
      return;
    }

    // The store lists of ReLoadProducts were asked before any promotion existed, so the store is
    // asked again, now with the promotion ids (GetProductIds reads _promotionProducts).
    LoadProductListFromThirdParty(paymentMethods, (dec) => {
      // Replaces the normal shop's store lists as well. The ids were gathered from both caches, so
      // the new lists cover both.
      _methodsProductList = dec;

      if(_methodsProductList == null || _methodsProductList.data.IsEmpty()) {
        callback(_promotionProducts);
        return;
      }

      // Rebuilt from matches only. Promotion products the store did not return for their method
      // are dropped, and keys are iapId, which is the promotion id.
      promotionProducts = new Dictionary<int, List<PromotionProduct>>();
      var methodsProductList = _methodsProductList.data;
      foreach(var item in methodsProductList) {

        if(!item.Value.noData) {
          Dictionary<string, ThirdProduct> thirdPartyProducts = item.Value.productList;
          foreach(var thirdProductItem in thirdPartyProducts) {
            foreach(KeyValuePair<int, List<PromotionProduct>> productItem in _promotionProducts) {
              var gameProducts = productItem.Value;
              foreach(var gameProduct in gameProducts) {

                Log.Debug("======>", thirdProductItem.Key, " ", gameProduct.productId, " ", item.Value.method, " ", gameProduct.paymentMethod);

                if(thirdProductItem.Key == gameProduct.productId && item.Value.method == gameProduct.paymentMethod) {
                  gameProduct.UpdateByThirdParty(thirdProductItem.Value);
                  var id = gameProduct.iapId;

                  if(!promotionProducts.ContainsKey(id)) {
                    promotionProducts[id] = new List<PromotionProduct>();
                  }

                  promotionProducts[id].Add(gameProduct);
                  break;
                }
              }
            }
          }
        }
      }

      _promotionProducts = promotionProducts;
      Log.Debug("promotion过虑第三方产品列表 ======>", JSON.Encode(_promotionProducts));
      callback(_promotionProducts);
    });
  }
  #endregion
}
