using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ad network for one format, as MediationManager drives it. The virtuals do nothing here;
/// each SDK's class overrides the ones its format needs.
/// </summary>
public class AdNetwork {

	public AdNetworkName networkName = AdNetworkName.EMPTY;
	public AdFormat format = AdFormat.INTERSTITIAL;
	public RequestState isAdLoaded = RequestState.Idle;
	public bool isInitialized;
	public bool isFailOver;
	// Set when the SDK reports loads (or initialization) back through a callback.
	public bool hasRequestCallback;
	public bool hasInitializeCallback;
	public PlaceholderName shownForPlaceholder = PlaceholderName.None;
	public int shownForSceneIndex = -1;
	public int loadedForPlaceholderIndex = -1;
	public CAProfiler myProfiler = new CAProfiler();

	public virtual IEnumerator initialize(string listenerObjectName, string deviceId, bool consent) {
		yield break;
	}

	public virtual void requestAd(PlaceholderName placeholder = PlaceholderName.None) {
	}

	public virtual bool showAd() {
		return false;
	}

	public virtual bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None) {
		return false;
	}

	public virtual void requestBanner(BannerSize size, BannerPosition position) {
	}

	public virtual void showBanner() {
	}

	public virtual void hideBanner() {
	}

	public virtual void configureNativeAd(GameObject unityGameObject, string image1, string image2) {
	}

	public virtual void configureNativeAd(int sceneIndex, GameObject unityGameObject, Text advertiserName, Text socialContext, Text body, Text sponsored, Text status, GameObject mediaView, GameObject iconImage, Button callToActionButton) {
	}

	public virtual void onGUIForNativeAd() {
	}

	public virtual void onDestroyForNativeAd() {
	}

	// Marks a load as in flight; the load callback stops the profiler.
	protected void beginRequest() {
		isAdLoaded = RequestState.Requested;
		myProfiler.Start(GetType().Name, "requestAd", networkName.ToString());
	}
}
