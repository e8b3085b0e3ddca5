using System.Collections;
using StartApp;

/// <summary>
/// StartApp's interstitial through its native plugin, which reports to ObveRiaListener's
/// didLoadAd / didShowAd / didCloseAd handlers.
/// </summary>
public class CAStartApp : AdNetwork {

	string appID;

	public CAStartApp(AdNetworkName name, AdFormat format, string appID) {
		networkName = name;
		this.format = format;
		this.appID = appID;
		hasRequestCallback = true;
	}

	public override IEnumerator initialize(string listenerObjectName, string deviceId, bool consent) {
		StartAppWrapper.init(appID, listenerObjectName);
		isInitialized = true;
		yield break;
	}

	public override void requestAd(PlaceholderName placeholder = PlaceholderName.None) {
		beginRequest();
		StartAppWrapper.loadAd();
	}

	public override bool showAd() {
		StartAppWrapper.showAd();
		return true;
	}
}
