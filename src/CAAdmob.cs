using UnityEngine;
using UnityEngine.Advertisements;


using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class CAAdmob {

	bool isInitialized = false;

	static CAAdmob _instance = null;


	bool userConsent = true;

	public static CAAdmob Instance
	{
		get
		{
			// This will only happen the first time this reference is used.
			if (_instance == null)
				_instance = new CAAdmob();
			return _instance;
		}
	}

	/// <summary>
	/// Stores the flag, which defaults to true until this is called.
	/// </summary>
	public void setUserConsent(bool consent) {
		userConsent = consent;
	}

	// Read into every AdMob request.
	public bool getUserConsent() {
		return userConsent;
	}
}
