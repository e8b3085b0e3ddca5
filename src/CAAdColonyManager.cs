using System.Collections.Generic;
using UnityEngine;
using AdColony;

public class CAAdColonyManager  {

	bool isInitialized = false;

	static CAAdColonyManager _instance = null;

	bool userConsent = true;


	public CAAdColonyManager() {
		
	}


	public static CAAdColonyManager Instance
	{
		get
		{
			// This will only happen the first time this reference is used.
			if (_instance == null)
				_instance = new CAAdColonyManager();
			return _instance;
		}
	}

	public void initialize(string appID, string interstitialZoneID, string rewardedZoneID, bool userConsent) {

		// Only the first call takes effect. Later calls, including ones with different consent, do
		// not reconfigure or add the handler a second time.
		if (!isInitialized) {
			isInitialized = true;
			Ads.OnConfigurationCompleted += HandleOnConfigurationCompleted;

			AppOptions appOptions = new AppOptions();
			// GDPR is always marked as required, and the consent flag is sent as the string "1" or
			// "0".
			appOptions.GdprRequired = true;
			if (userConsent) {
				appOptions.GdprConsentString = "1";
			} else {
				appOptions.GdprConsentString = "0";
			}

			appOptions.AdOrientation = AdOrientationType.AdColonyOrientationAll;

			string[] zoneIds =
			{
				interstitialZoneID,   // listed first (index [0]), for use in showing interstitial
				rewardedZoneID,  // listed second (index [1]), for use showing rewarded
			};

			Ads.Configure(appID, appOptions, zoneIds);
		}
	}

	public void HandleOnConfigurationCompleted(List<Zone> zones_)
	{
		// A null or empty zone list reports nothing to ObveRia.
		if (zones_ != null && zones_.Count > 0) {
			ObveRia.Instance.onAdNetworkInitialized(AdNetworkName.ADCOLONY, true, true);
            ObveRia.Instance.onAdNetworkInitialized(AdNetworkName.ADCOLONYREWARDEDVIDEO, true, false);
        }
	}
}
