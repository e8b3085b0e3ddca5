using System.Collections;
using AdColony;

/// <summary>
/// AdColony's interstitial (ADCOLONY) and rewarded (ADCOLONYREWARDEDVIDEO) zones. Both start
/// through CAAdColonyManager, which reports them initialized once the zones are configured;
/// loads and shows are reported by AdColony's C# events, matched by zone.
/// </summary>
public class CAAdColony : AdNetwork {

	string appID;
	string interstitialZone;
	string rewardedZone;
	InterstitialAd loadedAd;

	public CAAdColony(AdNetworkName name, AdFormat format, string appID, string interstitialZone, string rewardedZone) {
		networkName = name;
		this.format = format;
		this.appID = appID;
		this.interstitialZone = interstitialZone;
		this.rewardedZone = rewardedZone;
		hasRequestCallback = true;
		hasInitializeCallback = true;
		Ads.OnRequestInterstitial += onRequestInterstitial;
		Ads.OnOpened += onOpened;
		Ads.OnClosed += onClosed;
		Ads.OnRewardGranted += onRewardGranted;
	}

	string zoneID {
		get { return format == AdFormat.REWARDED ? rewardedZone : interstitialZone; }
	}

	public override IEnumerator initialize(string listenerObjectName, string deviceId, bool consent) {
		CAAdColonyManager.Instance.initialize(appID, interstitialZone, rewardedZone, consent);
		yield break;
	}

	public override void requestAd(PlaceholderName placeholder = PlaceholderName.None) {
		beginRequest();
		Ads.RequestInterstitialAd(zoneID);
	}

	public override bool showAd() {
		Ads.ShowAd(loadedAd);
		return true;
	}

	// The events are static, so only the live mediation's network for this zone answers.
	bool isMine(string zone) {
		return zone == zoneID && ObveRia.Instance.getMediationManager().getAdNetworkFromHashTable(networkName) == this;
	}

	void onRequestInterstitial(InterstitialAd ad) {
		if (isMine(ad.ZoneId)) {
			loadedAd = ad;
			ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(networkName, RequestState.Completed);
			ObveRia.Instance.onAdLoadSuccess(networkName, format);
		}
	}

	void onOpened(InterstitialAd ad) {
		if (isMine(ad.ZoneId))
			ObveRia.Instance.onAdShowSuccess(networkName, format);
	}

	void onClosed(InterstitialAd ad) {
		if (isMine(ad.ZoneId))
			ObveRia.Instance.onAdClosed(networkName, format);
	}

	void onRewardGranted(string zone, bool success, string name, int amount) {
		if (success && format == AdFormat.REWARDED && isMine(zone))
			ObveRia.Instance.onRewardedVideoAdCompleted(networkName);
	}
}
