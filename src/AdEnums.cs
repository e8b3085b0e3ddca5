// The ad mediation SDK's enums. A network has the same number in AdNetworkName and in its
// per-format enum, so MediationManager can cast between them.

public enum AdFormat { INTERSTITIAL, REWARDED, VIDEO, BANNER, NATIVE }

public enum AdNetworkName {
	EMPTY = 0,
	OBVERIA = 1,
	OBVERIAREWARDEDVIDEO = 2,
	APPLOVININTERSTITIAL = 3,
	APPLOVINREWARDEDVIDEO = 4,
	STARTAPPINTERSTITIAL = 5,
	REVMOBFULLSCREEN = 6,
	REVMOBVIDEO = 7,
	REVMOBREWARDEDVIDEO = 8,
	ADCOLONY = 9,
	ADCOLONYREWARDEDVIDEO = 10,
	ADMOBBANNER = 11,
	ADMOBNATIVE = 12
}

public enum AdNetworkNameInterstitial {
	NONE = 0,
	OBVERIA = 1,
	APPLOVININTERSTITIAL = 3,
	STARTAPPINTERSTITIAL = 5,
	REVMOBFULLSCREEN = 6,
	REVMOBVIDEO = 7,
	ADCOLONY = 9
}

public enum AdNetworkNameRewardedVideo {
	NONE = 0,
	OBVERIAREWARDEDVIDEO = 2,
	APPLOVINREWARDEDVIDEO = 4,
	REVMOBREWARDEDVIDEO = 8,
	ADCOLONYREWARDEDVIDEO = 10
}

public enum AdNetworkNameBanner { NONE = 0, ADMOBBANNER = 11 }

// The placements; the number is the sceneID the RTB server knows them by.
public enum PlaceholderName { None, AdTest, GunShopNext, Pause }

public enum RequestState { Idle, Requested, Completed, Failed }

public enum ObveRiaShowAdMechanism { Priority }

// The store the game is published on, sent to the RTB server as "store".
public enum ObveRiaPlatform { GooglePlay }

public enum BannerSize { Banner }

public enum BannerPosition { Bottom }
