using System.Collections;

/// <summary>
/// RevMob's fullscreen (INTERSTITIAL), video (VIDEO) and rewarded video (REWARDED) through its
/// native plugin, which reports to ObveRiaListener's RevMob handlers.
/// </summary>
public class CARevMob : AdNetwork {

	string appID;

	public CARevMob(AdNetworkName name, AdFormat format, string appID) {
		networkName = name;
		this.format = format;
		this.appID = appID;
		hasRequestCallback = true;
	}

	public override IEnumerator initialize(string listenerObjectName, string deviceId, bool consent) {
		RevMob.Start(appID, listenerObjectName);
		isInitialized = true;
		yield break;
	}

	public override void requestAd(PlaceholderName placeholder = PlaceholderName.None) {
		beginRequest();
		if (format == AdFormat.REWARDED)
			RevMob.CreateRewardedVideo();
		else if (format == AdFormat.VIDEO)
			RevMob.CreateVideo();
		else
			RevMob.CreateFullscreen();
	}

	public override bool showAd() {
		if (format == AdFormat.REWARDED)
			RevMob.ShowRewardedVideo();
		else if (format == AdFormat.VIDEO)
			RevMob.ShowVideo();
		else
			RevMob.ShowFullscreen();
		return true;
	}
}
