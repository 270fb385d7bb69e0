/*
 * Defines the product IDs that the store implementations share, and keeps the remove-ads
 * subscription end date in encrypted player prefs under one key. Buying the remove-ads product
 * pushes that date a year ahead, sets AdmobHandler.enableAds to false and posts
 * "RemoverPublicidadeEndDateChanged" with a null sender. Subclasses provide pricing, buying and
 * store loading. The static lojaPronta flag is the readiness state they all read and set.
 */
using System;
using UnityEngine;
using ZKWCryptoPlayerPrefs;

public abstract class GeneralStoreManager : MonoBehaviour
{
  public const string REMOVE_ADS_PACK = "defendecatedral.removeads";
  public const string VIDAS_PACK_1 = "defendecatedral.vidas_pack_1";
  public const string VIDAS_PACK_2 = "defendecatedral.vidas_pack_2";
  public const string VIDAS_PACK_3 = "defendecatedral.vidas_pack_3";
  public const string VIDAS_PACK_4 = "defendecatedral.vidas_pack_4";
  public const string VELOCIDADE_PACK_1 = "defendecatedral.velocidade_pack_1";
  public const string VELOCIDADE_PACK_2 = "defendecatedral.velocidade_pack_2";
  public const string VELOCIDADE_PACK_3 = "defendecatedral.velocidade_pack_3";
  public const string VELOCIDADE_PACK_4 = "defendecatedral.velocidade_pack_4";
  public const string PONTOS_PACK_1 = "defendecatedral.pontos_pack_1";
  public const string PONTOS_PACK_2 = "defendecatedral.pontos_pack_2";
  public const string PONTOS_PACK_3 = "defendecatedral.pontos_pack_3";
  public const string PONTOS_PACK_4 = "defendecatedral.pontos_pack_4";
  public const string MIXED_PACK_1 = "defendecatedral.mixed_pack_1";
  public const string MIXED_PACK_2 = "defendecatedral.mixed_pack_2";
  public const string MIXED_PACK_3 = "defendecatedral.mixed_pack_3";
  public const string MIXED_PACK_4 = "defendecatedral.mixed_pack_4";

  /// <summary>
  /// Static, so every store instance and static helper reads and writes the same readiness flag.
  /// </summary>
  public static bool lojaPronta = false;

  public DateTime GetRemoveAdsSubscriptionEndDate()
  {
    // With nothing stored, the default lies ten days before today, so a first run reports an end
    // date that has already passed.
    string defaultVal = DateTime.Today.AddDays(-10).ToString();
    string fim = CryptoPlayerPrefs.GetString("DataFimSubscricaoRemoverPublicidade", defaultVal);
    DateTime expirationDate = DateTime.Parse(fim);

    return expirationDate;
  }

  protected static void ProcessRemoveAdsBuy()
  {
    // The default here is today rather than ten days back. Either way, the clamp below makes a
    // missing date start from today.
    string fim = CryptoPlayerPrefs.GetString("DataFimSubscricaoRemoverPublicidade", DateTime.Today.ToString());
    DateTime expirationDate = DateTime.Parse(fim);
    // The year is added to the later of the stored end date and today. An end date 30 days ahead
    // becomes one year and 30 days ahead, while one that lapsed last month becomes exactly one
    // year from today.
    if (expirationDate.CompareTo(DateTime.Today) < 0)
    {
      expirationDate = DateTime.Today; //make the date today if its less than today
    }
    expirationDate = expirationDate.AddYears(1);
    CryptoPlayerPrefs.SetString("DataFimSubscricaoRemoverPublicidade", expirationDate.ToString());
    CryptoPlayerPrefs.Save();
    AdmobHandler.enableAds = false;
    NotificationCenter.DefaultCenter.PostNotification(null, "RemoverPublicidadeEndDateChanged");
  }


  public abstract string GetProductPriceText(string idProduct);

  public abstract void BuyProduct(string idProduct);

  public abstract void LoadStore();
}
