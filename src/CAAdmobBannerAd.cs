using UnityEngine;
using UnityEngine.Advertisements;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;


class CAAdmobBannerAd : AdNetwork {

	public CAAdmobBannerAd() {
	}


	/// <summary>
	/// Show and hide have no body, so calls through AdNetwork do nothing.
	/// </summary>
	public override void showBanner() {

	}

	public override void hideBanner() {

	}

#region Banner callback handlers

	public void HandleBannerAdLoaded(object sender, System.EventArgs args)
	{

	}

	public void HandleBannerAdOpened(object sender, System.EventArgs args)
	{
	}

	public void HandleBannerAdClosed(object sender, System.EventArgs args)
	{
	}

	public void HandleBannerAdLeftApplication(object sender, System.EventArgs args)
	{
	}
#endregion
}
