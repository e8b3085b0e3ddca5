/*
 * Loads an AdMob native ad from a fixed template ID and reports each load outcome to ObveRia and
 * its mediation manager. Initialization reports the network ready at once. Availability depends on
 * this object's isAdLoaded being Completed, and every onGUIForNativeAd call turns Completed into
 * Failed.
 */
using System.Collections;
using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class CAAdmobNative : AdNetwork {

	public const string TemplateId = "10085730";

	GameObject unityGameObject;

	string image1;
	string image2;

	public CAAdmobNative() {

	}

	public override void configureNativeAd(GameObject unityGameObject, string image1, string image2)
	{
		this.unityGameObject = unityGameObject;
		this.image1 = image1;
		this.image2 = image2;
	}


	/// <summary>
	/// Reports success immediately and yields nothing, so a coroutine running this finishes in one
	/// step.
	/// </summary>
	public override IEnumerator initialize(string listenerObjectName, string deviceId, bool consent) {
		ObveRia.Instance.onAdNetworkInitialized(networkName, true, true);
		yield break;
	}

	public override void requestAd(PlaceholderName placeholder = PlaceholderName.None) {
		beginRequest();
		NativeAdLoader loader = new NativeAdLoader(TemplateId);
		loader.Loaded += HandleNativeAdLoaded;
		loader.Failed += HandleNativeAdFailedToLoad;
		loader.LoadAd(new AdRequest(CAAdmob.Instance.getUserConsent()));
	}


	public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None) {
		// Any state other than Completed counts as unavailable.
		return this.isAdLoaded == RequestState.Completed;
	}




	#region Native Ad callbacks

	public void HandleNativeAdLoaded(object sender, System.EventArgs args)
	{
		ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(networkName, RequestState.Completed);
		ObveRia.Instance.onAdLoadSuccess(networkName, format);
	}

	public void HandleNativeAdFailedToLoad(object sender, System.EventArgs args)
	{
		ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(networkName, RequestState.Failed);
		ObveRia.Instance.onAdLoadFailed(networkName, format);
	}

	public void HandleNativeAdWillLogImpression()
	{
	}

	public void HandleNativeAdDidClick()
	{
	}
	#endregion

	public override void onGUIForNativeAd() {
		this.onUpdate ();
	}

	void onUpdate() {

		// Because Completed is reset to Failed here, isAdAvailable returns true only until the
		// next GUI pass.
		if (this.isAdLoaded == RequestState.Completed) {
			this.isAdLoaded = RequestState.Failed;
		}
	}

}
