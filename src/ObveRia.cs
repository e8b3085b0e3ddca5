using UnityEngine;

/// <summary>
/// The ad mediation SDK's central listener. One copy lives across scene loads (a later duplicate
/// removes its object). On Start it builds the MediationManager from the settings below and
/// starts it; on Android it first waits for the advertising id. The native callbacks arrive here
/// through ObveRiaListener and go on to the MediationManager.
/// </summary>
public class ObveRia : MonoBehaviour {

	public static ObveRia Instance;

	public CAScene[] scenes = new CAScene[0];
	public bool isRTB;
	public bool userConsent = true;
	// The object holding ObveRiaListener, which the native plugins answer.
	public string listenerObjectName = "ObveRiaListener";
	public string deviceId = string.Empty;
	public ObveRiaShowAdMechanism showAdMechanism = ObveRiaShowAdMechanism.Priority;
	public string bundleIdentifier = string.Empty;
	public ObveRiaPlatform platform = ObveRiaPlatform.GooglePlay;

	public CAProfiler myProfiler = new CAProfiler();

	MediationManager mediationManager;

	void Awake() {
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		CAAdmob.Instance.setUserConsent(userConsent);
		mediationManager = new MediationManager {
			scenesArray = scenes,
			isRTB = isRTB,
			userConsent = userConsent,
			listenerObjectName = listenerObjectName
		};
		// The Java side answers by onAdvertisingIdReceived, which then starts mediation.
		if (Application.platform == RuntimePlatform.Android && AdvertisementIdentifierWrapper.init(gameObject.name))
			return;
		startMediation();
	}

	void onAdvertisingIdReceived(string id) {
		deviceId = id;
		startMediation();
	}

	void startMediation() {
		mediationManager.uniqueDeviceID = deviceId;
		mediationManager.initialize();
		mediationManager.loadAllInterstitials();
	}

	public MediationManager getMediationManager() {
		return mediationManager;
	}

	public ObveRiaShowAdMechanism getShowAdMechanism() {
		return showAdMechanism;
	}

	public void ShowInterstitial(int index) {
		mediationManager.showAdForRTB(AdFormat.INTERSTITIAL, index);
		mediationManager.scenesArray[index].interstitialAndVideoDetails.IsFirst = false;
	}

	public void ShowBanner(int index) {
		mediationManager.showBanner(index);
	}

	public void HideBanner() {
		mediationManager.hideBanner();
	}

	/************* CALLBACKS (names the network table lacks are logged and dropped) *************/

	public void onAdLoadSuccess(AdNetworkName name, AdFormat format) {
		if (isKnown(name, "onAdLoadSuccess"))
			mediationManager.onAdLoadSuccess(name);
	}

	public void onAdLoadFailed(AdNetworkName name, AdFormat format) {
		if (isKnown(name, "onAdLoadFailed"))
			mediationManager.onAdLoadFailed(name);
	}

	public void onAdShowSuccess(AdNetworkName name, AdFormat format) {
		if (isKnown(name, "onAdShowSuccess"))
			mediationManager.onAdShowSuccess(name, format);
	}

	public void onAdShowFailed(AdNetworkName name, AdFormat format) {
		if (isKnown(name, "onAdShowFailed"))
			mediationManager.onAdShowFailed(name, format);
	}

	public void onAdClosed(AdNetworkName name, AdFormat format) {
		if (isKnown(name, "onAdClosed"))
			mediationManager.onAdClosed(name, format);
	}

	public void onAdClick(AdNetworkName name, AdFormat format) {
		if (isKnown(name, "onAdClick"))
			mediationManager.onAdClick(name, format);
	}

	public void onRewardedVideoAdCompleted(AdNetworkName name) {
		if (isKnown(name, "onRewardedVideoAdCompleted"))
			CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, "onRewardedVideoAdCompleted", name.ToString());
	}

	public void onAdNetworkInitialized(AdNetworkName name, bool status, bool requestAd) {
		if (isKnown(name, "onAdNetworkInitialized"))
			mediationManager.onAdNetworkInitialized(name, status, requestAd);
	}

	bool isKnown(AdNetworkName name, string callback) {
		if (mediationManager.getAdNetworkFromHashTable(name) != null)
			return true;
		CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, callback, "no ad network " + name);
		return false;
	}
}
