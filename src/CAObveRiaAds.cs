using System.Collections;

/// <summary>
/// ObveRia's own interstitial and rewarded video through its native SDK. The SDK reports its
/// initialization (didInitializeEvent) and rewarded loads; interstitials have no load callback,
/// so they are shown whenever the SDK is initialized.
/// </summary>
public class CAObveRiaAds : AdNetwork {

	string appKey;

	public CAObveRiaAds(AdNetworkName name, AdFormat format, string appKey) {
		networkName = name;
		this.format = format;
		this.appKey = appKey;
		hasInitializeCallback = true;
		hasRequestCallback = format == AdFormat.REWARDED;
	}

	public override IEnumerator initialize(string listenerObjectName, string deviceId, bool consent) {
		ObveRiaSdk.initialize(appKey, listenerObjectName, deviceId, consent);
		yield break;
	}

	public override void requestAd(PlaceholderName placeholder = PlaceholderName.None) {
		beginRequest();
		if (format == AdFormat.REWARDED)
			ObveRiaSdk.loadRewardedVideo(placeholder.ToString());
		else
			ObveRiaSdk.cacheInterstitial(placeholder.ToString());
	}

	public override bool showAd() {
		if (format == AdFormat.REWARDED)
			ObveRiaSdk.showRewardedVideo(shownForPlaceholder.ToString());
		else
			ObveRiaSdk.showInterstitial(shownForPlaceholder.ToString());
		return true;
	}
}
