// Stand-in for the AdMob plugin: prints the banner or interstitial it would show.
using UnityEngine;

public class AdmobAd {

	public enum BannerAdType { Universal_SmartBanner, SmartBanner }

	public enum AdLayout { Bottom_Centered, Bottom }

	static AdmobAd instance;

	public static AdmobAd Instance() {
		if (instance == null)
			instance = new AdmobAd();
		return instance;
	}

	public void LoadBannerAd(BannerAdType type, AdLayout layout) {
		Engine.Print("[ad] banner " + type + " at " + layout);
	}

	public void RemoveBannerAd() {
		Engine.Print("[ad] banner removed");
	}

	public void LoadInterstitialAd() {
		Engine.Print("[ad] interstitial");
	}
}
