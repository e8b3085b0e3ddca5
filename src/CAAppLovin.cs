/*
 * Unlike the networks that wait on an initialize callback, this one counts as initialized as soon
 * as initialize has handed over the SDK key and listener name. One key serves both formats, and
 * format alone picks the plugin call in requestAd and showAd.
 */
using System.Collections;

/// <summary>
/// AppLovin's interstitial and rewarded video through its native plugin, which reports to
/// ObveRiaListener.onAppLovinEventReceived.
/// </summary>
public class CAAppLovin : AdNetwork {

	string sdkKey;

	public CAAppLovin(AdNetworkName name, AdFormat format, string sdkKey) {
		networkName = name;
		this.format = format;
		this.sdkKey = sdkKey;
		hasRequestCallback = true;
	}

	public override IEnumerator initialize(string listenerObjectName, string deviceId, bool consent) {
		AppLovin.InitializeSdk(sdkKey);
		// The listener name must name the object that receives the plugin's callbacks, or the load
		// results that end a request never arrive.
		AppLovin.SetUnityAdListener(listenerObjectName);
		isInitialized = true;
		yield break;
	}

	public override void requestAd(PlaceholderName placeholder = PlaceholderName.None) {
		beginRequest();
		if (format == AdFormat.REWARDED)
			AppLovin.LoadRewardedInterstitial();
		else
			AppLovin.PreloadInterstitial();
	}

	public override bool showAd() {
		if (format == AdFormat.REWARDED)
			AppLovin.ShowRewardedInterstitial();
		else
			AppLovin.ShowInterstitial();
		// Returns true once the show call is made, whether or not an ad was loaded.
		return true;
	}
}
