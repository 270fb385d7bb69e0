/*
 * Keeps a single persistent instance that syncs the remove-ads end date between encrypted player
 * prefs and iCloud key-value storage. Once init succeeds it requests the cloud value, and requests
 * it again whenever the cloud reports a change. When the value arrives, the later date wins. A
 * later cloud date is written locally and announced with "RemoverPublicidadeEndDateChanged", while
 * a later local date is pushed to the cloud. ICloudStoreSubscriptionEndDate lets other code write
 * a date once iCloud is available.
 */
using UnityEngine;
using System;
using ZKWCryptoPlayerPrefs;

public class ICloudHandler : MonoBehaviour
{

  public static ICloudHandler instance;

  private bool iCloudAvailable;

  void Awake()
  {
    // A copy created when a later scene loads is destroyed at once, so the first instance stays
    // the one referenced by instance.
    if (instance)
    {
      DestroyImmediate(gameObject);
    }
    else
    {
      DontDestroyOnLoad(gameObject);
      instance = this;
    }
  }

  // Use this for initialization
  void Start()
  {
    iCloudAvailable = false;

    iCloudManager.instance.init();

    iCloudManager.instance.addEventListener("store_kit_initialized", OnInit);
    iCloudManager.instance.addEventListener("cloud_initialize_failed", OnInitFailed);
    iCloudManager.instance.addEventListener("cloud_data_changed", OnDataChanged);
    iCloudManager.instance.addEventListener("cloud_data_receive", OnDataReceive);
  }

  private void OnInit()
  {
    iCloudAvailable = true;
    iCloudManager.instance.requestDataForKey("RemoveAdsSubscriptionEndDate");
  }

  private void OnInitFailed()
  {
  }

  private void OnDataChanged()
  {
    iCloudManager.instance.requestDataForKey("RemoveAdsSubscriptionEndDate");
  }

  /// <summary>
  /// With no local value, the local date defaults to ten days ago, so any later cloud date replaces
  /// it. Equal dates write nothing in either direction. Both dates go through DateTime.ToString and
  /// Parse using the current culture.
  /// </summary>
  private void OnDataReceive(CEvent e)
  {
    iCloudData data = e.data as iCloudData;
    if (!data.IsEmpty && data.key.Equals("RemoveAdsSubscriptionEndDate"))
    {
      DateTime fromCloudDate = DateTime.Parse(data.stringValue);

      DateTime defaultPlayerPrefsDate = DateTime.Today.AddDays(-10);
      string playerPrefsValue = CryptoPlayerPrefs.GetString("DataFimSubscricaoRemoverPublicidade", defaultPlayerPrefsDate.ToString());
      DateTime playerPrefsDate = DateTime.Parse(playerPrefsValue);

      if (playerPrefsDate.CompareTo(fromCloudDate) < 0)
      {
        CryptoPlayerPrefs.SetString("DataFimSubscricaoRemoverPublicidade", fromCloudDate.ToString());
        CryptoPlayerPrefs.Save();
        NotificationCenter.DefaultCenter.PostNotification(this, "RemoverPublicidadeEndDateChanged");
      }
      else if (playerPrefsDate.CompareTo(fromCloudDate) > 0)
      {
        iCloudManager.instance.setString("RemoveAdsSubscriptionEndDate", playerPrefsDate.ToString());
      }
    }
  }

  /// <summary>
  /// Returns false without storing anything until OnInit has run, so the caller learns the date was
  /// not saved to the cloud.
  /// </summary>
  public bool ICloudStoreSubscriptionEndDate(DateTime subscriptionDate)
  {
    if (iCloudAvailable)
    {
      iCloudManager.instance.setString("RemoveAdsSubscriptionEndDate", subscriptionDate.ToString());
      return true;
    }
    return false;
  }
}
