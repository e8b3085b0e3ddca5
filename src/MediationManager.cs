/*
 * Keeps one ad network object per network name in a shared table and routes banner, native,
 * interstitial and rewarded requests from a scene index to the network that scene names.
 * initialize fills the table, from the scene lists or, in RTB mode, from every network name, and
 * starts each network's initialization as a coroutine. Networks then report back through the
 * callback methods, which update per-network state such as isInitialized, isAdLoaded, isFailOver
 * and the scene a shown ad is bound to. Impressions and clicks are saved against that binding, so
 * the show paths must set it before those callbacks arrive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class MediationManager   {

	/************* PUBLIC VARIABLES *************/

	public	string uniqueDeviceID;
	/// <summary>
	/// Indexed by scene index everywhere; showAd, showAdForRTB, loadRewardAdForRTB, the RTB
	/// callbacks and the impression and click paths index it without a range check, so callers pass
	/// a valid index.
	/// </summary>
	public	CAScene[] scenesArray;
	/// <summary>
	/// Keys are AdNetworkName values, with banner, native, interstitial and rewarded enums cast
	/// into them; values are AdNetwork objects. One instance exists per name, so scenes naming the
	/// same network share its load state, failover flag and scene binding.
	/// </summary>
	public	Hashtable adNetworksObjHashTable = new Hashtable ();
	/// <summary>
	/// Suppresses banners, native ads and non-rewarded initialization; rewarded networks are still
	/// initialized.
	/// </summary>
	public	bool isHideAds = false;
	public	string listenerObjectName=string.Empty ;
	public 	AdNetworkFactory adNetworkFactory = new AdNetworkFactory();

	public	bool isCOPPA;
	/// <summary>
	/// Chooses how initialize builds the table and whether RTB setup and per-scene interstitial
	/// fetches run.
	/// </summary>
	public	bool isRTB;
	/// <summary>
	/// Passed to each network's initialize; defaults to granted.
	/// </summary>
	public	bool userConsent = true;

	/************* PRIVATE VARIABLES *************/

	AdNetworkNameBanner currentVisibleBanner = AdNetworkNameBanner.NONE;
	private List<int> pendingInterstitialReqSceneIndexList = new List<int>();
	private List<int> pendingRewardedReqSceneIndexList = new List<int>();



	/*************************************************** INIT ***************************************************/

	public virtual bool isInterstitialAvailable(int index){
		// These virtual hooks report nothing available and do nothing in this class; a subclass
		// can override them.
		return false;
	}

	public virtual bool isRewardedVideoAvailable(int index){
		return false;
	}

	public virtual void showInterstitial(int index){
	}

	public virtual void onAdLoadFailed(AdNetworkName placeholderName){
	}

	public virtual void showRewardedVideo(int index){
	}
	public virtual void loadRewardedVideo(int index){
	}
	public bool initialize()
    {

        ObveRia.Instance.myProfiler.Start(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
        bool result = false;
        // IDs are set up before the table is built because building the table asks the factory for
        // instances.
        adNetworkFactory.setupAdNetworkIDs();

        if (isRTB)
        {
            if (createAdNetworkHashTableForRTB())
            {
                inititalizeAdNetworks();
                result = true;

            }
			// RTB setup and the per-scene interstitial fetches start as soon as the coroutines are
			// launched, so networks may still be uninitialized when RTB results come in.
			RTBManager.Instance.initialize(scenesArray);
			loadInterstitialsForAllScenes();
		}
        else
        {
            if (createAdNetworkHashTable())
            {
                inititalizeAdNetworks();
                result = true;
            }
        }

		ObveRia.Instance.myProfiler.Stop(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
		return result;
	}

	public void loadAllInterstitials(){
		ObveRia.Instance.myProfiler.Start(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

		foreach (DictionaryEntry de in adNetworksObjHashTable)  		{

			AdNetwork adNetwork = (AdNetwork)de.Value;
			// With isHideAds set, this test admits only rewarded networks, and the inner test then
			// rejects them, so nothing is requested.
			if( (isHideAds == false) || adNetwork.format == AdFormat.REWARDED )
			{
				// Networks with hasInitializeCallback set are skipped here; onAdNetworkInitialized
				// requests their ads when its requestAd flag is true.
				if(adNetwork != null && adNetwork.hasInitializeCallback==false && adNetwork.format == AdFormat.INTERSTITIAL){
					CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Requesting ad " + adNetwork.networkName);

					adNetwork.requestAd(PlaceholderName.None);
				}
			}
		}
		ObveRia.Instance.myProfiler.Stop(this.GetType().Name, MethodBase.GetCurrentMethod().Name);


	}

	//CREATE THE AD NETWORK HASH TABLE FROM THE PLACEHOLDER DETAILS
	public bool createAdNetworkHashTable()
	{
		bool isAllNetworksInitializedSuccessfully = true;

		// Each scene adds its banner, its native network, both network lists and both failover
		// names. The ContainsKey checks keep the first instance, so two scenes listing network X
		// end up sharing one X object.
		foreach (CAScene scene in scenesArray) {

			if( scene.bannerDetails.enabled ) {

				// The cast relies on AdNetworkNameBanner values matching AdNetworkName numbering;
				// showBanner casts the same way.
				AdNetworkName bannerEnumName = (AdNetworkName) scene.bannerDetails.adType;

				if( ! adNetworksObjHashTable.ContainsKey( bannerEnumName ) )
				{
					// When the factory returns null, the name stays out of the table and later
					// indexer lookups for it yield null.
					AdNetwork bannerAdNetwork = adNetworkFactory.getBannerInstance( bannerEnumName );
                    if (bannerAdNetwork != null)
                    {
                        adNetworksObjHashTable[bannerEnumName] = bannerAdNetwork;
                    }
				}

			}

			if( scene.nativeDetails.enabled ) {
				AdNetworkName nativeEnumName = (AdNetworkName) scene.nativeDetails.adType;
				if( ! adNetworksObjHashTable.ContainsKey( nativeEnumName ) )
				{
					AdNetwork nativeAdNetwork = adNetworkFactory.getNativeAdInstance( nativeEnumName );
					if(nativeAdNetwork != null)
					{
						adNetworksObjHashTable[nativeEnumName] = nativeAdNetwork;
					}
				}

			}

			foreach (AdNetworkNameInterstitial enumInterstitialName in scene.interstitialAndVideoDetails.networkList)
			{
				if( ! adNetworksObjHashTable.ContainsKey( (AdNetworkName) enumInterstitialName ) )
				{
					AdNetwork interstitialAdNetwork = adNetworkFactory.getAdNetworkInstance( (AdNetworkName) enumInterstitialName);
					if(interstitialAdNetwork !=null)
					{
						adNetworksObjHashTable[(AdNetworkName) enumInterstitialName] = interstitialAdNetwork;
					}
				}
			}

			foreach (AdNetworkNameRewardedVideo enumRewardedVideoName in scene.rewardedVideoDetails.networkList)
			{
				if( ! adNetworksObjHashTable.ContainsKey( (AdNetworkName) enumRewardedVideoName ) )
				{
					AdNetwork rewardedVideoAdNetwork = adNetworkFactory.getAdNetworkInstance( (AdNetworkName) enumRewardedVideoName);
					if(rewardedVideoAdNetwork !=null)
					{
						adNetworksObjHashTable[(AdNetworkName) enumRewardedVideoName] = rewardedVideoAdNetwork;
					}
				}
			}


			// Failover networks are added even if no list names them, so a failover can always be
			// looked up once the factory builds it.
			AdNetworkNameInterstitial interstitialFailOverName = scene.interstitialAndVideoDetails.failOver;
			if( ! adNetworksObjHashTable.ContainsKey( (AdNetworkName) interstitialFailOverName ) )
			{
				AdNetwork interstitialFailoverAdNetwork = adNetworkFactory.getAdNetworkInstance( (AdNetworkName) interstitialFailOverName);
				if(interstitialFailoverAdNetwork != null)
				{
					adNetworksObjHashTable[(AdNetworkName) interstitialFailOverName] = interstitialFailoverAdNetwork;
				}
			}

			AdNetworkNameRewardedVideo rewardedVideoFailOverName = scene.rewardedVideoDetails.failOver;
			if( ! adNetworksObjHashTable.ContainsKey( (AdNetworkName) rewardedVideoFailOverName ) )
			{
				AdNetwork rewardedVideoFailoverAdNetwork = adNetworkFactory.getAdNetworkInstance( (AdNetworkName) rewardedVideoFailOverName);
				if(rewardedVideoFailoverAdNetwork != null)
				{
					adNetworksObjHashTable[(AdNetworkName) rewardedVideoFailOverName] = rewardedVideoFailoverAdNetwork;
				}
			}

		}

		return isAllNetworksInitializedSuccessfully;
	}

	/// <summary>
	/// Banner and native entries come from the scenes as in the non-RTB path. Interstitial and
	/// rewarded networks are created for every AdNetworkName value, because RTB lists arrive later
	/// and can name any network.
	/// </summary>
	public bool createAdNetworkHashTableForRTB(){
		bool isAllNetworksInitializedSuccessfully = true;

		foreach (CAScene scene in scenesArray) {

			if( scene.bannerDetails.enabled ) {

				AdNetworkName bannerEnumName = (AdNetworkName) scene.bannerDetails.adType;

				if( ! adNetworksObjHashTable.ContainsKey( bannerEnumName ) )
				{
					AdNetwork bannerAdNetwork = adNetworkFactory.getBannerInstance( bannerEnumName );
					if(bannerAdNetwork != null)
					{
						adNetworksObjHashTable[bannerEnumName] = bannerAdNetwork;
					}
				}

			}

			if( scene.nativeDetails.enabled ) {
				AdNetworkName nativeEnumName = (AdNetworkName) scene.nativeDetails.adType;
				if( ! adNetworksObjHashTable.ContainsKey( nativeEnumName ) )
				{
					AdNetwork nativeAdNetwork = adNetworkFactory.getNativeAdInstance( nativeEnumName );
					if(nativeAdNetwork != null)
					{
						adNetworksObjHashTable[nativeEnumName] = nativeAdNetwork;
					}
				}

			}

		}

		// Enum values the factory returns null for are left out of the table.
		foreach( AdNetworkName adNetworkName in System.Enum.GetValues( typeof( AdNetworkName ) ) )
		{
			if( ! adNetworksObjHashTable.ContainsKey( adNetworkName ) )
			{
				AdNetwork adNetwork = adNetworkFactory.getAdNetworkInstance( adNetworkName);
				if(adNetwork !=null)
				{
					adNetworksObjHashTable[adNetworkName] = adNetwork;
				}
			}
		}

		return isAllNetworksInitializedSuccessfully;
	}


	//----------------CALL INITIALIZE FOR ALL THE ADNETORKS IN THE HASH
	public void inititalizeAdNetworks()
	{

		// Initialization runs as coroutines on ObveRia.Instance, so this returns before any
		// network is ready; isInitialized is set later in onAdNetworkInitialized.
		foreach (DictionaryEntry de in adNetworksObjHashTable)
		{
			AdNetwork adNetwork = (AdNetwork)de.Value;
			// A null entry is only logged when ads are not hidden; with isHideAds set it fails
			// this test silently.
			if( (isHideAds == false) || (adNetwork != null && adNetwork.format == AdFormat.REWARDED) )
			{
				if(adNetwork!=null)
				{

					CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Initializing ad " + adNetwork.networkName);
					ObveRia.Instance.StartCoroutine(adNetwork.initialize(listenerObjectName, uniqueDeviceID, userConsent) );
				}
				else
					CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "NULL ad " + de.Key);
			}



		}

		// This OBVERIA instance is initialized but not stored, so lookups by name do not find it.
		// It runs even when isHideAds is set.
		if( ! adNetworksObjHashTable.ContainsKey( AdNetworkName.OBVERIA ) && ! adNetworksObjHashTable.ContainsKey( AdNetworkName.OBVERIAREWARDEDVIDEO ))
		{
			AdNetwork adNetwork = adNetworkFactory.getAdNetworkInstance( AdNetworkName.OBVERIA);
			if(adNetwork !=null)
			{

				CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "Initializing ad " + adNetwork.networkName);
				ObveRia.Instance.StartCoroutine(adNetwork.initialize(listenerObjectName, uniqueDeviceID, userConsent) );
			}

			else
				CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "NULL ad " + AdNetworkName.OBVERIA);
		}
	}

	private void loadInterstitialsForAllScenes()
	{
		// One interstitial fetch is started per scene, for indices 0 to Length-1.
		for (int sceneIndex = 0; sceneIndex < this.scenesArray.Length; sceneIndex++)
		{
			RTBManager.Instance.fetchAdNetworkFromAPI (sceneIndex,AdFormat.INTERSTITIAL);
		}
	}

	//SHOW BANNER FOR THE GIVEN PLACEHOLDER INDEX
	public void showBanner(int sceneIndex)
	{
		// Only the upper bound of sceneIndex is checked, so callers must pass a non-negative
		// index.
		if( (isHideAds == false) && sceneIndex < this.scenesArray.Length && scenesArray [sceneIndex].bannerDetails.enabled) {

			CAScene scene = this.scenesArray[sceneIndex];
			AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[ (AdNetworkName) scene.bannerDetails.adType ];

			// Example: scenes 0 and 2 both use banner X. After showBanner(0), a call to
			// showBanner(2) finds X already visible. It makes no new request and ignores scene 2's
			// size and position, but it still rebinds X to scene 2 below.
			if (currentVisibleBanner != AdNetworkNameBanner.NONE) {
				if( currentVisibleBanner != (AdNetworkNameBanner) adNetwork.networkName )
				{
					AdNetwork currentVisibleAdNetwork = (AdNetwork) this.adNetworksObjHashTable[ (AdNetworkName) currentVisibleBanner ];
					if( currentVisibleAdNetwork != null)
					{
						currentVisibleAdNetwork.hideBanner();
					}

					adNetwork.requestBanner(scene.bannerDetails.size, scene.bannerDetails.position);
					adNetwork.showBanner();
				}

			}
			else {
				adNetwork.requestBanner(scene.bannerDetails.size, scene.bannerDetails.position);
				adNetwork.showBanner();
			}

			// This binding is what the impression and click callbacks use to find the scene.
			adNetwork.shownForPlaceholder = scene.placeholderName;
			adNetwork.shownForSceneIndex = sceneIndex;
			currentVisibleBanner = scene.bannerDetails.adType;

		}


	}


	//HIDE THE BANNER IF ANY IS VISIBLE
	public void hideBanner()
	{
		if (currentVisibleBanner != AdNetworkNameBanner.NONE) {
			AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[ (AdNetworkName) currentVisibleBanner ];
			if( adNetwork != null)
			{
				adNetwork.hideBanner();
				adNetwork.shownForPlaceholder = PlaceholderName.None;
				adNetwork.shownForSceneIndex = -1;

			}
			else
				CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, MethodBase.GetCurrentMethod().Name, "unable to hide Banner");

		}
		// Reset even when the lookup failed, so the next showBanner takes the fresh-request path.
		currentVisibleBanner = AdNetworkNameBanner.NONE;
	}


	public void showAdForRTB(AdFormat adType, int index){

		// Walks the scene's interstitial list in order and stops at the first network that shows.
		// Example: with [A, EMPTY, B], A is tried; if it fails, EMPTY is skipped, then B is marked
		// failover because it sits at index 2, which is count-1, and tried.
		CAScene scene = this.scenesArray[index];

		int networkCount = scene.interstitialAndVideoDetails.networkList.Length;

		for (int i = 0; i < networkCount; i++) 
		{
			// When skipFirst and IsFirst are both set, the loop ends before any network is tried;
			// IsFirst is not changed here.
			if(scene.interstitialAndVideoDetails.skipFirst && scene.interstitialAndVideoDetails.IsFirst){
				CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name,"showAdForRTB", "skipping Ad due to skip first is true and is first Ad", string.Empty);

				break;
			}

			AdNetworkName networkName = (AdNetworkName) scene.interstitialAndVideoDetails.networkList[i];
			if (! networkName.Equals (AdNetworkName.EMPTY))
			{				
				AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[ networkName ];

				if( adNetwork != null)
				{
					// Only the last slot is marked, so if that slot is EMPTY or missing from the
					// table, no network in the chain carries the failover flag.
					if( i == networkCount - 1)
					{
						adNetwork.isFailOver = true;
					}
					if (this.showAd(networkName, index))
					{
						break;
					}
				}
			}

		}

	}

	/// <summary>
	/// Returns true only when the ad was shown; any false result is also reported to
	/// ObveRia.Instance. The network must be in the table. On an initialized network, a request is
	/// counted before the load check, even if nothing is shown.
	/// </summary>
	public bool showAd(AdNetworkName networkName, int sceneIndex)
	{
		bool showResult = true;

		CAScene scene = this.scenesArray[sceneIndex];
		AdNetwork adNetwork = (AdNetwork)this.adNetworksObjHashTable[networkName];
		CALogManager.Instance.Log(CALogManager.LogType.INFO, this.GetType().Name, "showAd", "Start");

		adNetwork.shownForPlaceholder = scene.placeholderName;
		adNetwork.shownForSceneIndex = sceneIndex;

		// Networks with a request callback must already hold a Completed load before showAd is
		// called. Those without one call showAd directly, and its return value becomes the result.
		if (adNetwork.hasRequestCallback == true) {

			if (adNetwork.isInitialized) {
				bool isFailover = false;

				// Under the Priority mechanism, isFailOver is false while saveAdNetworkRequest
				// runs and is restored right after, because onAdShowFailed later reads it.
				if (adNetwork.isFailOver == true && ObveRia.Instance.getShowAdMechanism () == ObveRiaShowAdMechanism.Priority) {
					//Even on Failover we need to contact the ad-server for request-count
					adNetwork.isFailOver = false;
					isFailover = true;

				}

				CAAdnetworkUtils.saveAdNetworkRequest (adNetwork,scene.IsSessionStart);
				if (isFailover && ObveRia.Instance.getShowAdMechanism () == ObveRiaShowAdMechanism.Priority) {
					adNetwork.isFailOver = true;
				}
				// Cleared once the flag has been passed, so only the first saved request for a
				// scene can carry a true flag.
				scene.IsSessionStart = false;


				if (adNetwork.isAdLoaded == RequestState.Completed) {
					
					bool isAvailable = adNetwork.showAd();


					if (!isAvailable)
					{
						showResult = false;
					}
				}
				else {
					showResult = false;
					// A load is started again only if none is in flight and the network is not
					// rewarded; rewarded loads go through loadRewardAdForRTB.
					if(adNetwork.isAdLoaded != RequestState.Requested && adNetwork.format != AdFormat.REWARDED)
						adNetwork.requestAd (PlaceholderName.None);
				}
			}
			else {
				showResult = false;
			}
		}
		else {
			if (adNetwork.isInitialized) {
				bool isFailover = false;

				if (adNetwork.isFailOver == true && ObveRia.Instance.getShowAdMechanism () == ObveRiaShowAdMechanism.Priority) {
					//Even on Failover we need to contact the ad-server for request-count
					adNetwork.isFailOver = false;
					isFailover = true;

				}
				CAAdnetworkUtils.saveAdNetworkRequest (adNetwork,scene.IsSessionStart);
				if (isFailover && ObveRia.Instance.getShowAdMechanism () == ObveRiaShowAdMechanism.Priority) {
					adNetwork.isFailOver = true;
				}					
				scene.IsSessionStart = false;
				showResult = adNetwork.showAd();
			}
			else {
				showResult = false;
			}

		}

		if (!showResult)
		{
			ObveRia.Instance.onAdShowFailed(adNetwork.networkName, adNetwork.format);
		}
		CALogManager.Instance.Log(CALogManager.LogType.INFO, this.GetType().Name, "showAd", "End");

		return showResult;
	}


	public void onGetRTBSuccess(AdFormat adType, int index,CAScene scene_new)
	{

		// A null result is ignored and leaves the scene's current list in place.
		if (scene_new == null) {
			return;
		}
		if (adType == AdFormat.INTERSTITIAL) {
			int length = scene_new.interstitialAndVideoDetails.networkList.Length;
			// The list is copied into a new array element by element, so the scene does not share
			// an array with scene_new. Interstitial lists are only stored; rewarded lists also
			// trigger a load.
			this.scenesArray [index].interstitialAndVideoDetails.networkList = new AdNetworkNameInterstitial[length];
			for(int i=0;i<length;i++)
			{
				this.scenesArray [index].interstitialAndVideoDetails.networkList[i] = scene_new.interstitialAndVideoDetails.networkList[i];
			}
		}
		else if (adType == AdFormat.REWARDED) {
			int length = scene_new.rewardedVideoDetails.networkList.Length;
			this.scenesArray [index].rewardedVideoDetails.networkList = new AdNetworkNameRewardedVideo[length];
			for(int i=0;i<length;i++)
			{
				this.scenesArray [index].rewardedVideoDetails.networkList[i] = scene_new.rewardedVideoDetails.networkList[i];
			}
			loadRewardAdForRTB (index);
		}
	}

	public void onGetRTBFail(AdFormat adType, int index)
	{
		// A failed interstitial fetch keeps the existing list. A failed rewarded fetch still loads
		// from the list the scene already has.
		if (adType == AdFormat.REWARDED) {			
			loadRewardAdForRTB (index);
		} 
	}

	public void loadRewardAdForRTB(int index){
		CAScene scene = this.scenesArray[index];
		// Count is reset to 0 so the first network in the list is always the one loaded. Example:
		// with [EMPTY, X], the method returns without loading X.
		scene.rewardedVideoDetails.Count = 0;
		AdNetworkName networkName = (AdNetworkName) scene.rewardedVideoDetails.networkList[scene.rewardedVideoDetails.Count];
		if (networkName.Equals (AdNetworkName.EMPTY)) {
			return;
		}

		AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[ networkName ];
		if( adNetwork != null)
		{
			// Records the scene the load is for; onAdLoadSuccess resets it to -1.
			adNetwork.loadedForPlaceholderIndex = index;
			// A request is made only for an initialized network that has no ad loaded or in
			// flight, which avoids duplicate requests.
			if( adNetwork.isInitialized == true && (adNetwork.isAdLoaded != RequestState.Completed && adNetwork.isAdLoaded != RequestState.Requested))
			{
				adNetwork.requestAd( scene.placeholderName );
			}
		}
	}

	public void onAdLoadSuccess(AdNetworkName type)
	{
		AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[type];
		// Only the scene marker is cleared here; isAdLoaded is set through
		// changeAdNetworkLoadState.
		adNetwork.loadedForPlaceholderIndex = -1;
		adNetwork.myProfiler.Stop(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, adNetwork.networkName.ToString());
	}

	public void onAdClosed(AdNetworkName type, AdFormat format)
	{
		AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[type];

		adNetwork.shownForPlaceholder = PlaceholderName.None;
		adNetwork.shownForSceneIndex = -1;

		// For non-banner formats the failover flag is cleared, and non-rewarded networks start
		// their next load at once.
		if (format != AdFormat.BANNER) {

			adNetwork.isFailOver = false;
			if(adNetwork.format != AdFormat.REWARDED)
			{
				AdNetwork newAdNetwork = this.getAdNetworkFromHashTable (type);
				if (newAdNetwork != null) {
					newAdNetwork.requestAd (PlaceholderName.None);
				}
			}
		}
	}

	public void onAdClick(AdNetworkName type, AdFormat format)
	{
		saveAdNetworkClick (type, format);
	}

	public void onAdShowSuccess(AdNetworkName name, AdFormat format)
	{
		AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[name];

		// Relies on the binding set by a show call. After onAdClosed or a click on a non-banner ad
		// has cleared it, the index is -1.
		CAScene scene = this.scenesArray [adNetwork.shownForSceneIndex];
		scene.IsSessionStart = true;
		// The impression is saved with the session flag forced to true, and the flag is cleared
		// right after.
		saveAdNetworkImpression (adNetwork,scene.IsSessionStart);
		scene.IsSessionStart = false;

		// Idle means the next showAd on a request-callback network fails until a new load
		// completes.
		adNetwork.isAdLoaded = RequestState.Idle;
		adNetwork.myProfiler.Stop(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, adNetwork.networkName.ToString());
	}

	public void onAdShowFailed(AdNetworkName networkName, AdFormat format)
	{
		AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[networkName];

		// Stats are sent only when the failing network carries the failover flag, which
		// showAdForRTB sets on the last slot of the chain.
		if (adNetwork.isFailOver == true) {
			ObveRia.Instance.StartCoroutine (ServerConfig.Instance.sendMediationStats (2));
		}

		// Banners keep their scene binding after a failed show; other formats are unbound.
		if (format != AdFormat.BANNER) {
			adNetwork.shownForPlaceholder = PlaceholderName.None;
			adNetwork.shownForSceneIndex = -1;
			adNetwork.isFailOver = false;
		}

		adNetwork.isAdLoaded = RequestState.Idle;
		adNetwork.myProfiler.Stop(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, adNetwork.networkName.ToString());
	}

	/*************************************************** END ***************************************************/

	/*************************************************** NATIVE INTEGRATION ***************************************************/

	public void ConfigureFacebookNativeAd( int sceneIndex, GameObject unityGameObject, Text advertiserName, Text socialContext, Text body, Text sponsored, Text status, GameObject mediaView, GameObject iconImage, Button callToActionButton) {
		// Unlike the other native methods, this method and onDestroyForNativeAd also run when
		// isHideAds is set.
		if (sceneIndex < this.scenesArray.Length && scenesArray [sceneIndex].nativeDetails.enabled) {

			CAScene scene = this.scenesArray[sceneIndex];
			AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[ (AdNetworkName) scene.nativeDetails.adType ];

			if (adNetwork == null) {
				CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, "configureFacebookNativeAd", "Native Ad NULL");
				return;
			} 

			adNetwork.configureNativeAd (sceneIndex, unityGameObject,  advertiserName, socialContext, body, sponsored, status, mediaView, iconImage, callToActionButton);
		}
	}

	public void configureAdmobNativeAd(int sceneIndex, GameObject unityGameObject, string img1, string img2 ){
		if (isHideAds == false && sceneIndex < this.scenesArray.Length && scenesArray [sceneIndex].nativeDetails.enabled) {

			CAScene scene = this.scenesArray[sceneIndex];
			AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[ (AdNetworkName) scene.nativeDetails.adType ];

			if (adNetwork == null) {
				CALogManager.Instance.Log (CALogManager.LogType.DEV,this.GetType().Name,"configureAdmobNativeAd", "Native Ad NULL");
				return;
			} 

			adNetwork.configureNativeAd(unityGameObject,img1,img2);
		}

	}
	public void onGUIForNativeAd(int sceneIndex) {
		if (isHideAds == false && sceneIndex < this.scenesArray.Length && scenesArray [sceneIndex].nativeDetails.enabled) {
			CAScene scene = this.scenesArray[sceneIndex];
			AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[ (AdNetworkName) scene.nativeDetails.adType ];

			if (adNetwork != null) {
				adNetwork.onGUIForNativeAd();
			} 
		}

	}

	public void onDestroyForNativeAd( int sceneIndex) {
		if (sceneIndex < this.scenesArray.Length && scenesArray [sceneIndex].nativeDetails.enabled) {

			CAScene scene = this.scenesArray[sceneIndex];
			AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[ (AdNetworkName) scene.nativeDetails.adType ];

			if (adNetwork == null) {
				CALogManager.Instance.Log(CALogManager.LogType.INFO, this.GetType().Name,"onDestroyForNativeAd", "Native Ad not configured");
				return;
			} 

			adNetwork.onDestroyForNativeAd ();
		}

	}

	public void showNativeAd(int index){

		if (isHideAds == false && index < this.scenesArray.Length && scenesArray [index].nativeDetails.enabled) {

			CAScene scene = this.scenesArray[index];
			AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[ (AdNetworkName) scene.nativeDetails.adType ];

			if (adNetwork != null) {
				
				// The scene is bound before showAd so that impression and click callbacks can find
				// it; the show result is not used.
				adNetwork.shownForPlaceholder = scene.placeholderName;
				adNetwork.shownForSceneIndex = index;
				adNetwork.showAd();
			}
		}

	}

	/**************************** CALLBACKS ****************************/

	public void onAdNetworkInitialized(AdNetworkName networkName, bool status, bool requestAd)
	{
		// The lookup tolerates unknown names, so a callback for a network that is not in the
		// table, such as the unstored OBVERIA instance, changes nothing.
		AdNetwork adNetwork = this.getAdNetworkFromHashTable (networkName);
		if(adNetwork !=null)
		{
			// A false status keeps isInitialized false, which makes showAd fail and
			// loadRewardAdForRTB skip the network.
			adNetwork.isInitialized = status;
			adNetwork.myProfiler.Stop(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, adNetwork.networkName.ToString());
			if (requestAd) {
				adNetwork.requestAd (PlaceholderName.None);
			}
		}
	}

	/*************************************************** END ***************************************************/

	/************************************ API ************************************/

	public AdNetwork getAdNetworkFromHashTable (AdNetworkName type) {

		if (adNetworksObjHashTable.ContainsKey (type)) {
			return (AdNetwork) adNetworksObjHashTable [type];
		}
		return null;
	}

	private void saveAdNetworkImpression(AdNetwork adNetwork, bool isSceneSession)
	{
		//SEND IMPRESSION TO OBVERIA
		CAAdnetworkUtils.saveAdNetworkImpression(adNetwork,isSceneSession);

	}

	private void saveAdNetworkClick(AdNetworkName type, AdFormat format)
	{
		// Clicks are always saved with the session flag true. A click after the first one has no
		// scene binding left, so it is not saved again.
		AdNetwork adNetwork = (AdNetwork) this.adNetworksObjHashTable[type];
		if (adNetwork.shownForSceneIndex < 0)
			return;

		//SEND CLICK TO OBVERIA
		CAScene scene = this.scenesArray [adNetwork.shownForSceneIndex];
		scene.IsSessionStart = true;
		CAAdnetworkUtils.saveAdNetworkClick(adNetwork, scene.IsSessionStart);
		scene.IsSessionStart = false;

		// Banner bindings are kept, so every click on a visible banner is saved; other formats are
		// unbound after one saved click.
		if (format != AdFormat.BANNER) {
			adNetwork.shownForPlaceholder = PlaceholderName.None;
			adNetwork.shownForSceneIndex = -1;
			adNetwork.isFailOver = false;
		}
	}

	private int getSceneIDFromScene(int sceneIndex)
	{
		CAScene scene = this.scenesArray [sceneIndex];

		return (int) scene.placeholderName;
	}

	public void changeAdNetworkLoadState(AdNetworkName name, RequestState state){
		AdNetwork adNetwork = this.getAdNetworkFromHashTable (name);
		// This is how isAdLoaded reaches Completed, the state that showAd requires for
		// request-callback networks; unknown names are ignored.
		if(adNetwork!=null)
			adNetwork.isAdLoaded = state;
	}
}
