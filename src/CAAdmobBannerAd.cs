using UnityEngine;
using UnityEngine.Advertisements;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;


class CAAdmobBannerAd : AdNetwork {

	const string AdUnitId = "admob-banner";

	BannerView bannerView;

	public CAAdmobBannerAd() {
	}

	public override void requestBanner(BannerSize size, BannerPosition position) {
		beginRequest();
		bannerView = new BannerView(AdUnitId, size, position);
		bannerView.Loaded += HandleBannerAdLoaded;
		bannerView.Opened += HandleBannerAdOpened;
		bannerView.Closed += HandleBannerAdClosed;
		bannerView.LeftApplication += HandleBannerAdLeftApplication;
		bannerView.LoadAd(new AdRequest(CAAdmob.Instance.getUserConsent()));
	}

	/// <summary>
	/// Show and hide act on the view the last requestBanner made; MediationManager requests first.
	/// </summary>
	public override void showBanner() {
		bannerView.Show();
	}

	public override void hideBanner() {
		bannerView.Hide();
	}

#region Banner callback handlers

	// Reported with the scene binding that MediationManager.showBanner sets: the banner's opening
	// is its impression, and leaving the application through it is its click.
	public void HandleBannerAdLoaded(object sender, System.EventArgs args)
	{
		ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(networkName, RequestState.Completed);
		ObveRia.Instance.onAdLoadSuccess(networkName, format);
	}

	public void HandleBannerAdOpened(object sender, System.EventArgs args)
	{
		ObveRia.Instance.onAdShowSuccess(networkName, format);
	}

	public void HandleBannerAdClosed(object sender, System.EventArgs args)
	{
		ObveRia.Instance.onAdClosed(networkName, format);
	}

	public void HandleBannerAdLeftApplication(object sender, System.EventArgs args)
	{
		ObveRia.Instance.onAdClick(networkName, format);
	}
#endregion
}
