// One placement ("scene") of the ad mediation SDK: what it shows and which networks it tries.

[System.Serializable]
public class CAScene {
	public PlaceholderName placeholderName = PlaceholderName.None;
	public CABannerDetails bannerDetails = new CABannerDetails();
	public CANativeDetails nativeDetails = new CANativeDetails();
	public CAInterstitialMediationDetails interstitialAndVideoDetails = new CAInterstitialMediationDetails();
	public CARewardedVideoMediationDetails rewardedVideoDetails = new CARewardedVideoMediationDetails();
	// True until the first request of this placement's session is saved.
	public bool IsSessionStart = true;
}

[System.Serializable]
public class CABannerDetails {
	public bool enabled;
	public AdNetworkNameBanner adType = AdNetworkNameBanner.NONE;
	public BannerSize size = BannerSize.Banner;
	public BannerPosition position = BannerPosition.Bottom;
}

[System.Serializable]
public class CANativeDetails {
	public bool enabled;
	public AdNetworkName adType = AdNetworkName.EMPTY;
}

[System.Serializable]
public class CAInterstitialMediationDetails {
	// Tried in order; the first network that shows wins.
	public AdNetworkNameInterstitial[] networkList = new AdNetworkNameInterstitial[0];
	public AdNetworkNameInterstitial failOver = AdNetworkNameInterstitial.NONE;
	// With skipFirst, nothing is shown while IsFirst (the session's first show) is set.
	public bool skipFirst;
	public bool IsFirst = true;
}

[System.Serializable]
public class CARewardedVideoMediationDetails {
	public AdNetworkNameRewardedVideo[] networkList = new AdNetworkNameRewardedVideo[0];
	public AdNetworkNameRewardedVideo failOver = AdNetworkNameRewardedVideo.NONE;
	public int Count;
}
