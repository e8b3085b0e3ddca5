/// <summary>
/// Creates the AdNetwork for a network name, with the app and zone IDs set up first.
/// Names without a class of that kind give null.
/// </summary>
public class AdNetworkFactory {

	/// <summary>
	/// These stay null until setupAdNetworkIDs runs, and getAdNetworkInstance passes them straight
	/// into the constructors.
	/// </summary>
	string obveRiaAppKey;
	string appLovinSdkKey;
	string startAppID;
	string revMobAppID;
	string adColonyAppID;
	string adColonyInterstitialZone;
	string adColonyRewardedZone;

	/// <summary>
	/// Call this before getAdNetworkInstance; otherwise every network it builds gets null IDs.
	/// </summary>
	public void setupAdNetworkIDs() {
		obveRiaAppKey = "obveria-app-key";
		appLovinSdkKey = "applovin-sdk-key";
		startAppID = "200000001";
		revMobAppID = "revmob-app-id";
		adColonyAppID = "app-adcolony";
		adColonyInterstitialZone = "vz-interstitial";
		adColonyRewardedZone = "vz-rewarded";
	}

	/// <summary>
	/// The ObveRia, AppLovin and AdColony names share one class per SDK and differ only in format,
	/// and RevMob's three names map to INTERSTITIAL, VIDEO and REWARDED.
	/// </summary>
	public AdNetwork getAdNetworkInstance(AdNetworkName name) {
		switch (name) {
		case AdNetworkName.OBVERIA:
			return new CAObveRiaAds(name, AdFormat.INTERSTITIAL, obveRiaAppKey);
		case AdNetworkName.OBVERIAREWARDEDVIDEO:
			return new CAObveRiaAds(name, AdFormat.REWARDED, obveRiaAppKey);
		case AdNetworkName.APPLOVININTERSTITIAL:
			return new CAAppLovin(name, AdFormat.INTERSTITIAL, appLovinSdkKey);
		case AdNetworkName.APPLOVINREWARDEDVIDEO:
			return new CAAppLovin(name, AdFormat.REWARDED, appLovinSdkKey);
		case AdNetworkName.STARTAPPINTERSTITIAL:
			return new CAStartApp(name, AdFormat.INTERSTITIAL, startAppID);
		case AdNetworkName.REVMOBFULLSCREEN:
			return new CARevMob(name, AdFormat.INTERSTITIAL, revMobAppID);
		case AdNetworkName.REVMOBVIDEO:
			return new CARevMob(name, AdFormat.VIDEO, revMobAppID);
		case AdNetworkName.REVMOBREWARDEDVIDEO:
			return new CARevMob(name, AdFormat.REWARDED, revMobAppID);
		case AdNetworkName.ADCOLONY:
			// Both AdColony instances get both zones, and each picks the one matching its own
			// format.
			return new CAAdColony(name, AdFormat.INTERSTITIAL, adColonyAppID, adColonyInterstitialZone, adColonyRewardedZone);
		case AdNetworkName.ADCOLONYREWARDEDVIDEO:
			return new CAAdColony(name, AdFormat.REWARDED, adColonyAppID, adColonyInterstitialZone, adColonyRewardedZone);
		}
		// EMPTY, ADMOBBANNER and ADMOBNATIVE fall through to here.
		return null;
	}

	/// <summary>
	/// Banner and native networks take no IDs, so these two need no setup call and set networkName
	/// and format by initializer.
	/// </summary>
	public AdNetwork getBannerInstance(AdNetworkName name) {
		if (name == AdNetworkName.ADMOBBANNER)
			return new CAAdmobBannerAd { networkName = name, format = AdFormat.BANNER };
		return null;
	}

	public AdNetwork getNativeAdInstance(AdNetworkName name) {
		if (name == AdNetworkName.ADMOBNATIVE)
			return new CAAdmobNative { networkName = name, format = AdFormat.NATIVE };
		return null;
	}
}
