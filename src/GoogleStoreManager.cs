/*
 * Connects the shared store logic to the Android billing plugin, reached through
 * Singletone<AndroidInAppPurchaseManager>. Init registers every product ID and three listeners,
 * then loads the store. The billing-setup callback then requests product details, and the details
 * callback sets lojaPronta, turns ads off if remove-ads is owned and consumes leftover purchases.
 * A successful purchase event goes to OnProcessingPurchasedProduct, which grants power-ups by SKU
 * or extends the remove-ads date, then asks for the SKU to be consumed. Buying, consuming and
 * ownership checks do nothing, or return false, until lojaPronta is true.
 */
using System;
using UnityEngine;

public class GoogleStoreManager : GeneralStoreManager
{
  /// <summary>
  /// Only controls the Debug.Log calls in this class; billing follows the same path either way.
  /// </summary>
  public static bool debuggingMode = false;

  private PowerUpsManager powerUpsManager;

  /// <summary>
  /// Clears the shared ready flag before Init. It stays false until Init finds details already
  /// loaded or the product-details callback succeeds.
  /// </summary>
  public GoogleStoreManager()
  {
    lojaPronta = false;
    Init();
  }

  public void Init()
  {
    // If the plugin singleton is alive and its inventory already holds product details, the store
    // counts as ready, and products, listeners and loading are all skipped.
    if ((Singletone<AndroidInAppPurchaseManager>.IsDestroyed == false) && (Singletone<AndroidInAppPurchaseManager>.instance.inventory.products.Count > 0))
    {
      lojaPronta = true;
      return;
    }

    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(REMOVE_ADS_PACK);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(VIDAS_PACK_1);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(VIDAS_PACK_2);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(VIDAS_PACK_3);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(VIDAS_PACK_4);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(VELOCIDADE_PACK_1);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(VELOCIDADE_PACK_2);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(VELOCIDADE_PACK_3);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(VELOCIDADE_PACK_4);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(PONTOS_PACK_1);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(PONTOS_PACK_2);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(PONTOS_PACK_3);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(PONTOS_PACK_4);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(MIXED_PACK_1);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(MIXED_PACK_2);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(MIXED_PACK_3);
    Singletone<AndroidInAppPurchaseManager>.instance.addProduct(MIXED_PACK_4);

    // Listeners are attached before loadStore starts the connection, whose result arrives through
    // on_billing_setup_finished.
    Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased);
    Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", OnProductConsumed);
    Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
    Singletone<AndroidInAppPurchaseManager>.instance.loadStore(Base64EncodedPublicKey);
  }

  public static void ConsumeAllProducts()
  {
    if (lojaPronta == false)
      return;

    var purchaseCount = Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count;
    for (int i = 0; i < purchaseCount; i++)
    {
      GooglePurchaseTemplate purchase = Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases[0];
      if (purchase == null)
        continue;

      // Remove-ads is tracked by its end date and stays in the inventory, so
      // HasPurchasedRemoveAdsPack can still find it. Every other SKU is a consumable pack.
      if (purchase.SKU != REMOVE_ADS_PACK) //don't consume remove ads product
      {
        Singletone<AndroidInAppPurchaseManager>.instance.consume(purchase.SKU);
      }
    }
  }

  public static string Base64EncodedPublicKey
  {
    get
    {
      return "YOUR_BASE64_ENCODED_PUBLIC_KEY";
    }
  }

  /// <summary>
  /// Returns false while the store is not ready, even if the purchase exists, so callers see no
  /// remove-ads ownership until product details have loaded.
  /// </summary>
  public static bool HasPurchasedRemoveAdsPack()
  {
    if (lojaPronta)
    {
      if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(REMOVE_ADS_PACK))
      {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Applies the same remove-ads exclusion as ConsumeAllProducts. Requests made before lojaPronta
  /// is true are dropped without notice.
  /// </summary>
  public static void ConsumeProduct(string idProduct)
  {
    if (lojaPronta)
    {
      if (idProduct != REMOVE_ADS_PACK)
      {
        Singletone<AndroidInAppPurchaseManager>.instance.consume(idProduct);
      }
    }
  }

  /// <summary>
  /// Not gated by lojaPronta. Returns the empty string when the inventory has no details for the
  /// ID, for example before retrieval finishes or for an unknown ID.
  /// </summary>
  public override string GetProductPriceText(string idProduct)
  {
    string str = string.Empty;

    GoogleProductTemplate details = Singletone<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(idProduct);
    if (details != null)
    {
      str = details.price;
    }
    return str;
  }

  /// <summary>
  /// Requests made before the store is ready are ignored. The outcome of an accepted request
  /// arrives later through OnProductPurchased.
  /// </summary>
  public override void BuyProduct(string idProduct)
  {
    if (lojaPronta)
    {
      Singletone<AndroidInAppPurchaseManager>.instance.purchase(idProduct);
    }
  }

  /// <summary>
  /// Looks up the scene's PowerUpsManager each time rather than using the powerUpsManager field.
  /// Single packs, tiers 1 to 4, give 10, 30, 80 or 200 of one power-up. Mixed tiers give 5, 20, 40
  /// or 100 each of Pontos, Velocidade and Vida, so MIXED_PACK_3 grants 120 in total.
  /// </summary>
  private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
  {
    if (debuggingMode)
      Debug.Log("OnProcessingPurchasedProduct");

    PowerUpsManager manager = FindObjectOfType(typeof(PowerUpsManager)) as PowerUpsManager;

    switch (purchase.SKU)
    {
      case REMOVE_ADS_PACK:
        ProcessRemoveAdsBuy();
        break;

      case VIDAS_PACK_1:
        manager.AddPowerUps(PowerUp.Vida, 10);
        break;

      case VIDAS_PACK_2:
        manager.AddPowerUps(PowerUp.Vida, 30);
        break;

      case VIDAS_PACK_3:
        manager.AddPowerUps(PowerUp.Vida, 80);
        break;

      case VIDAS_PACK_4:
        manager.AddPowerUps(PowerUp.Vida, 200);
        break;

      case VELOCIDADE_PACK_1:
        manager.AddPowerUps(PowerUp.Velocidade, 10);
        break;

      case VELOCIDADE_PACK_2:
        manager.AddPowerUps(PowerUp.Velocidade, 30);
        break;

      case VELOCIDADE_PACK_3:
        manager.AddPowerUps(PowerUp.Velocidade, 80);
        break;

      case VELOCIDADE_PACK_4:
        manager.AddPowerUps(PowerUp.Velocidade, 200);
        break;

      case PONTOS_PACK_1:
        manager.AddPowerUps(PowerUp.Pontos, 10);
        break;

      case PONTOS_PACK_2:
        manager.AddPowerUps(PowerUp.Pontos, 30);
        break;

      case PONTOS_PACK_3:
        manager.AddPowerUps(PowerUp.Pontos, 80);
        break;

      case PONTOS_PACK_4:
        manager.AddPowerUps(PowerUp.Pontos, 200);
        break;

      case MIXED_PACK_1:
        manager.AddPowerUps(PowerUp.Pontos, 5);
        manager.AddPowerUps(PowerUp.Velocidade, 5);
        manager.AddPowerUps(PowerUp.Vida, 5);
        break;

      case MIXED_PACK_2:
        manager.AddPowerUps(PowerUp.Pontos, 20);
        manager.AddPowerUps(PowerUp.Velocidade, 20);
        manager.AddPowerUps(PowerUp.Vida, 20);
        break;

      case MIXED_PACK_3:
        manager.AddPowerUps(PowerUp.Pontos, 40);
        manager.AddPowerUps(PowerUp.Velocidade, 40);
        manager.AddPowerUps(PowerUp.Vida, 40);
        break;

      case MIXED_PACK_4:
        manager.AddPowerUps(PowerUp.Pontos, 100);
        manager.AddPowerUps(PowerUp.Velocidade, 100);
        manager.AddPowerUps(PowerUp.Vida, 100);
        break;

      // An unknown SKU grants nothing but still reaches ConsumeProduct below.
      default:
        if (debuggingMode)
        {
          Debug.Log("Default buy error!");
        }
        break;
    }

    // Consuming after granting lets the same consumable pack be bought again. Remove-ads is
    // filtered out inside ConsumeProduct.
    ConsumeProduct(purchase.SKU);
  }

  private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
  {
    if (debuggingMode)
      Debug.Log("OnProcessingConsumeProduct");
  }

  private static void OnProductPurchased(CEvent e)
  {
    BillingResult result = e.data as BillingResult;


    if (result.isSuccess)
    {
      if (debuggingMode)
      {
        Debug.Log("Product Purchased> " + result.purchase.SKU);
      }
      OnProcessingPurchasedProduct(result.purchase);
    }
    else
    {
      if (debuggingMode)
      {
        Debug.Log("Product Purchase Failed> " + result.response.ToString() + " " + result.message);
      }
      // A failure with response -1008 reloads the store and shows a translated retry dialog. Other
      // failures are only logged, and only in debugging mode.
      if (result.response.Equals(-1008))
      {
        Singletone<AndroidInAppPurchaseManager>.instance.loadStore(Base64EncodedPublicKey);
        AndroidMessage.Create(LanguageHandler.Translate("FALHA_PAGAMENTO_TITULO"), LanguageHandler.Translate("TENTE_DE_NOVO"));
      }
    }
    if (debuggingMode)
    {
      Debug.Log("Purchased Responce> " + result.response.ToString() + " " + result.message);
    }
  }

  /// <summary>
  /// Consume results only produce log output. The reward was already granted before consumption was
  /// requested.
  /// </summary>
  private static void OnProductConsumed(CEvent e)
  {
    BillingResult result = e.data as BillingResult;
    if (result.isSuccess)
    {
      if (debuggingMode)
      {
        Debug.Log("Product Consumed> " + result.purchase.SKU);
      }

      OnProcessingConsumeProduct(result.purchase);
    }
    else
    {
      if (debuggingMode)
      {
        Debug.Log("Product Consume Failed> " + result.response.ToString() + " " + result.message);
      }
    }
    if (debuggingMode)
    {
      Debug.Log("Consume Responce> " + result.response.ToString() + " " + result.message);
    }
  }

  public override void LoadStore()
  {
    Singletone<AndroidInAppPurchaseManager>.instance.loadStore(Base64EncodedPublicKey);
  }

  /// <summary>
  /// Removes itself first, so only the first setup result after the listener was added is handled.
  /// On success it requests product details and waits for on_retrieve_produc_finished.
  /// </summary>
  private static void OnBillingConnected(CEvent e)
  {
    BillingResult result = e.data as BillingResult;
    Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);

    if (result.isSuccess)
    {
      Singletone<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
      Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
    }

    if (debuggingMode)
    {
      Debug.Log("Connection Responce> " + result.response.ToString() + " " + result.message);
    }
    if (debuggingMode)
    {
      Debug.Log("Connection Responce> " + result.response.ToString() + " " + result.message);
    }
  }

  /// <summary>
  /// Also removes itself. On success lojaPronta must be set before HasPurchasedRemoveAdsPack and
  /// ConsumeAllProducts run, because both do nothing while it is false.
  /// </summary>
  private static void OnRetriveProductsFinised(CEvent e)
  {
    BillingResult result = e.data as BillingResult;
    Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);

    if (result.isSuccess)
    {
      lojaPronta = true;
      if (debuggingMode)
      {
        Debug.Log("Success> Billing init complete");
      }

      if (HasPurchasedRemoveAdsPack())
      {
        AdmobHandler.enableAds = false;
      }

      ConsumeAllProducts();
    }
    else
    {
      if (debuggingMode)
      {
        Debug.Log("Connection Responce> " + result.response.ToString() + " " + result.message);
      }
    }
    if (debuggingMode)
    {
      Debug.Log("Connection Responce> " + result.response.ToString() + " " + result.message);
    }
  }
}
