/*
 * Shows and removes the AdMob banner and interstitial. No ad loads while enableAds is false, which
 * is from a remove-ads purchase until its saved end date has passed; the date is read again when
 * RemoverPublicidadeEndDateChanged is posted. Kept across scene loads.
 */
using System;
using UnityEngine;
using ZKWCryptoPlayerPrefs;

public class AdmobHandler : MonoBehaviour {
	public static bool enableAds = true;
	/// <summary>
	/// True while a banner is up; the screens then lay themselves out above it.
	/// </summary>
	public static bool showingAd = false;

	public static AdmobHandler instance;

	void Awake() {
		if(instance) {
			DestroyImmediate(gameObject);
		}
		else {
			DontDestroyOnLoad(gameObject);
			instance = this;
			showingAd = false;
		}
	}

	void Start() {
		NotificationCenter.DefaultCenter.AddObserver(this, "RemoverPublicidadeEndDateChanged");
		RemoverPublicidadeEndDateChanged();
	}

	void RemoverPublicidadeEndDateChanged() {
		// No saved date means no subscription, so ads are on.
		string fim = CryptoPlayerPrefs.GetString("DataFimSubscricaoRemoverPublicidade", string.Empty);
		enableAds = fim == string.Empty || DateTime.Parse(fim) < DateTime.Today;
		if(!enableAds) {
			DestroyAd();
		}
	}

	public void LoadAdBanner(AdmobAd.BannerAdType tipo, AdmobAd.AdLayout layout) {
		if(!enableAds) {
			return;
		}
		AdmobAd.Instance().LoadBannerAd(tipo, layout);
		showingAd = true;
	}

	public void LoadAdInterstitial() {
		if(!enableAds) {
			return;
		}
		AdmobAd.Instance().LoadInterstitialAd();
	}

	public void DestroyAd() {
		if(showingAd) {
			AdmobAd.Instance().RemoveBannerAd();
			showingAd = false;
		}
	}
}
