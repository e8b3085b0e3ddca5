/*
 * Turns ad-SDK callbacks into calls on the ObveRia singleton. Load outcomes first set the
 * mediation manager's RequestState for one network and then raise onAdLoadSuccess or
 * onAdLoadFailed. Display, close, click and completion callbacks go straight to the matching
 * ObveRia handler and leave load state alone. AppLovin sends one string that is matched by
 * substring, RevMob's general callbacks carry an ad-type string picked by switch, and the other
 * callbacks each map to one fixed network and format. Callbacks with no mapping are accepted and
 * do nothing, and Start and Update are empty, so the component keeps no state of its own.
 */
using System;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Receives callbacks from each ad network and forwards them to the ObveRia central listener.
/// The handlers are reached by name, including the private onAppLovinEventReceived, so renaming one
/// stops its events from arriving.
/// </summary>
public class ObveRiaListener : MonoBehaviour {
    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// The string is tested against two separate if-chains, interstitial first and then rewarded
    /// and banner, so one string can fire a branch in each chain. Within a chain the first matching
    /// substring wins. Every test is Contains except the interstitial failure, which needs the
    /// exact string "LOADINTERFAILED".
    /// </summary>
    void onAppLovinEventReceived(String ev)
    {

        #region InterstitialEvents

        //Interstitial displayed event
        if (ev.Contains("DISPLAYEDINTER"))
        {
            ObveRia.Instance.onAdShowSuccess (AdNetworkName.APPLOVININTERSTITIAL, AdFormat.INTERSTITIAL); //central listener
        }
        //Interstitial hidden event
        else if (ev.Contains("HIDDENINTER"))
        {
            ObveRia.Instance.onAdClosed (AdNetworkName.APPLOVININTERSTITIAL, AdFormat.INTERSTITIAL); //central listener
        }
        //Interstitial loaded event
        else if (ev.Contains("LOADEDINTER"))
        {
            // State is set before ObveRia is notified, and every load handler in this class keeps
            // that order.
            ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.APPLOVININTERSTITIAL, RequestState.Completed);
            ObveRia.Instance.onAdLoadSuccess (AdNetworkName.APPLOVININTERSTITIAL, AdFormat.INTERSTITIAL); //central listener
        }
        //Interstitial load failed event
        else if (String.Equals(ev, "LOADINTERFAILED"))
        {
            // This is the failure half of the same pair: the state becomes Failed, then
            // onAdLoadFailed is raised.
            ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.APPLOVININTERSTITIAL, RequestState.Failed);
            ObveRia.Instance.onAdLoadFailed (AdNetworkName.APPLOVININTERSTITIAL, AdFormat.INTERSTITIAL); //central listener
        }

        #endregion

        #region RewardedVideo

        //rewarded video loaded event
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {

        }

        else if (ev.Contains("LOADEDREWARDED"))
        {
            // Reached only when the string lacks "REWARDAPPROVEDINFO", because that earlier branch
            // ends the chain with no action. The banner substrings below are checked only after
            // every rewarded test fails.
            ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.APPLOVINREWARDEDVIDEO, RequestState.Completed);
            ObveRia.Instance.onAdLoadSuccess (AdNetworkName.APPLOVINREWARDEDVIDEO, AdFormat.REWARDED); //central listener

        }
        else if (ev.Contains("DISPLAYEDREWARDED"))
        {
            ObveRia.Instance.onAdShowSuccess (AdNetworkName.APPLOVINREWARDEDVIDEO, AdFormat.REWARDED); //central listener
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.APPLOVINREWARDEDVIDEO, RequestState.Failed);
            ObveRia.Instance.onAdLoadFailed (AdNetworkName.APPLOVINREWARDEDVIDEO, AdFormat.REWARDED); //central listener

        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // Hiding the AppLovin rewarded video is reported as completion; no onAdClosed call is
            // made for this network.
            ObveRia.Instance.onRewardedVideoAdCompleted (AdNetworkName.APPLOVINREWARDEDVIDEO); //central listener
        }

        #endregion

        #region Banner

        else if (ev.Contains("LOADEDBANNER"))
        {

        }
        else if (ev.Contains("LOADBANNERFAILED"))
        {

        }
        else if (ev.Contains("DISPLAYEDBANNER"))
        {

        }
        else if (ev.Contains("HIDDENBANNER"))
        {

        }
        else if (ev.Contains("LEFTAPPLICATION"))
        {

        }

        #endregion
    }

    #region StartAppInterstitial

    /// <summary>
    /// StartApp callbacks carry no ad type, so each one is reported as STARTAPPINTERSTITIAL, and
    /// every one that takes a format uses INTERSTITIAL.
    /// </summary>
    public void didLoadAd()
    {
        ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.STARTAPPINTERSTITIAL, RequestState.Completed);
        ObveRia.Instance.onAdLoadSuccess (AdNetworkName.STARTAPPINTERSTITIAL, AdFormat.INTERSTITIAL); //central listener
    }

    /// <summary>
    /// The error text is not passed on; only the Failed state and the load-failed event are
    /// recorded.
    /// </summary>
    public void failedLoadAd(string error)
    {
        ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.STARTAPPINTERSTITIAL, RequestState.Failed);
        ObveRia.Instance.onAdLoadFailed (AdNetworkName.STARTAPPINTERSTITIAL, AdFormat.INTERSTITIAL); //central listener
    }
    public void didShowAd()
    {
        ObveRia.Instance.onAdShowSuccess (AdNetworkName.STARTAPPINTERSTITIAL, AdFormat.INTERSTITIAL); //central listener

    }
    /// <summary>
    /// Nothing is forwarded, so the central listener hears neither a show nor a failure for this
    /// case.
    /// </summary>
    public void adNotDisplayed()
    {

    }
    public void didCloseAd()
    {
        ObveRia.Instance.onAdClosed (AdNetworkName.STARTAPPINTERSTITIAL, AdFormat.INTERSTITIAL); //central listener
    }
    public void didClickAd()
    {
        ObveRia.Instance.onAdClick (AdNetworkName.STARTAPPINTERSTITIAL, AdFormat.INTERSTITIAL); //central listener
    }
    public void didCompleteVideo()
    {
        // Completion is reported under the interstitial network name, the only StartApp name this
        // class uses.
        ObveRia.Instance.onRewardedVideoAdCompleted (AdNetworkName.STARTAPPINTERSTITIAL); //central listener
    }


    #endregion

    #region Revmob

    /// <summary>
    /// Session, install and EULA callbacks carry no network or format and are not forwarded.
    /// </summary>
    public void SessionIsStarted()
    {

    }
    public void SessionNotStarted(string message)
    {

    }

    /// <summary>
    /// Only "Fullscreen" loads are acted on here. Video and RewardedVideo loads arrive through
    /// VideoLoaded and RewardedVideoLoaded, and any other type string matches no case and is
    /// ignored.
    /// </summary>
    public void AdDidReceive(string revMobAdType)
    {
        switch(revMobAdType)
        {
            case "Fullscreen":
                ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBFULLSCREEN, RequestState.Completed);
                ObveRia.Instance.onAdLoadSuccess(AdNetworkName.REVMOBFULLSCREEN, AdFormat.INTERSTITIAL); //central listener
                break;

            case "Video":

                break;

            case "RewardedVideo":

                break;
        }
    }
    /// <summary>
    /// Failures follow the same split as AdDidReceive: non-Fullscreen types do nothing here and are
    /// reported by VideoNotCompletelyLoaded and RewardedVideoNotCompletelyLoaded.
    /// </summary>
    public void AdDidFail(string revMobAdType)
    {
        switch(revMobAdType)
        {
            case "Fullscreen":
                ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBFULLSCREEN, RequestState.Failed);
                ObveRia.Instance.onAdLoadFailed(AdNetworkName.REVMOBFULLSCREEN, AdFormat.INTERSTITIAL); //central listener
                break;
        }
    }
    /// <summary>
    /// Each type string maps to its own network and format; for example, "Video" gives REVMOBVIDEO
    /// with VIDEO, and "RewardedVideo" gives REVMOBREWARDEDVIDEO with REWARDED.
    /// </summary>
    public void AdDisplayed(string revMobAdType)
    {
        switch(revMobAdType)
        {
            case "Fullscreen":
                ObveRia.Instance.onAdShowSuccess(AdNetworkName.REVMOBFULLSCREEN, AdFormat.INTERSTITIAL); //central listener
                break;

            case "Video":
                ObveRia.Instance.onAdShowSuccess(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO); //central listener
                break;

            case "RewardedVideo":
                ObveRia.Instance.onAdShowSuccess(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED); //central listener
                break;
        }

    }
    /// <summary>
    /// There is no "RewardedVideo" case, so clicks on RevMob rewarded ads raise no event.
    /// </summary>
    public void UserClickedInTheAd(string revMobAdType)
    {
        switch(revMobAdType)
        {
            case "Fullscreen":
                ObveRia.Instance.onAdClick(AdNetworkName.REVMOBFULLSCREEN, AdFormat.INTERSTITIAL); //central listener
                break;

            case "Video":
                ObveRia.Instance.onAdClick(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO); //central listener
                break;
        }

    }
    public void UserClosedTheAd(string revMobAdType)
    {
        switch(revMobAdType)
        {
            case "Fullscreen":
                ObveRia.Instance.onAdClosed(AdNetworkName.REVMOBFULLSCREEN, AdFormat.INTERSTITIAL); //central listener
                break;

            case "Video":
                ObveRia.Instance.onAdClosed(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO); //central listener
                break;

            case "RewardedVideo":
                ObveRia.Instance.onAdClosed(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED); //central listener
                break;
        }

    }
    public void VideoLoaded()
    {
        ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBVIDEO, RequestState.Completed);
        ObveRia.Instance.onAdLoadSuccess(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO); //central listener
    }
    public void VideoNotCompletelyLoaded()
    {
        ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBVIDEO, RequestState.Failed);
        ObveRia.Instance.onAdLoadFailed(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO); //central listener
    }
    /// <summary>
    /// This raises the same show event as the "Video" case of AdDisplayed.
    /// </summary>
    public void VideoStarted()
    {
        ObveRia.Instance.onAdShowSuccess(AdNetworkName.REVMOBVIDEO, AdFormat.VIDEO); //central listener
    }
    public void VideoFinished()
    {

    }

    public void RewardedVideoLoaded()
    {
        ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBREWARDEDVIDEO, RequestState.Completed);
        ObveRia.Instance.onAdLoadSuccess(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED); //central listener
    }
    public void RewardedVideoNotCompletelyLoaded()
    {
        ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.REVMOBREWARDEDVIDEO, RequestState.Failed);
        ObveRia.Instance.onAdLoadFailed(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED); //central listener
    }
    /// <summary>
    /// Nothing is forwarded at start; the rewarded show event is raised by AdDisplayed and
    /// RewardedVideoCompleted instead.
    /// </summary>
    public void RewardedVideoStarted()
    {

    }
    public void RewardedVideoFinished()
    {

    }
    /// <summary>
    /// Show, completion and close are raised in that order from this one callback. AdDisplayed and
    /// UserClosedTheAd with "RewardedVideo" raise the same show and close events.
    /// </summary>
    public void RewardedVideoCompleted()
    {
        ObveRia.Instance.onAdShowSuccess(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED); //central listener
        ObveRia.Instance.onRewardedVideoAdCompleted(AdNetworkName.REVMOBREWARDEDVIDEO); //central listener
        ObveRia.Instance.onAdClosed(AdNetworkName.REVMOBREWARDEDVIDEO, AdFormat.REWARDED); //central listener
    }

    public void RewardedPreRollDisplayed()
    {

    }

    public void InstallDidReceive(string message)
    {

    }
    public void InstallDidFail(string message)
    {

    }

    public void EulaIsShown()
    {

    }
    public void EulaAccepted()
    {

    }
    public void EulaRejected()
    {

    }
    #endregion


    #region ObveRia

    public void didCacheInterstitial(string location)
    {
        //do nothing for now as no api yet has cache functionality
    }

    public void didFailToLoadInterstitialEvent(string location)
    {
        //do nothing for now as onAdFailed(OBVERIA_INTERSTITIAL) event will be called from internal ObveRia Sdk
    }

    /// <summary>
    /// ObveRia interstitial loads are not recorded in this class; only display, close and click
    /// reach the central listener.
    /// </summary>
    public void didDisplayInterstitialEvent(string location)
    {
        ObveRia.Instance.onAdShowSuccess(AdNetworkName.OBVERIA, AdFormat.INTERSTITIAL); //central listener
    }

    public void didCloseInterstitialEvent(string location)
    {
        ObveRia.Instance.onAdClosed(AdNetworkName.OBVERIA, AdFormat.INTERSTITIAL); //central listener
    }

    public void didClickInterstitialEvent(string location)
    {
        ObveRia.Instance.onAdClick(AdNetworkName.OBVERIA, AdFormat.INTERSTITIAL); //central listener
    }

    //********** Rewarded Video *********//

    public void didSucceedToLoadRewardedVideoEvent(string location)
    {
        // Rewarded loads are tracked under their own network name, separate from the OBVERIA
        // interstitial entry.
        ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.OBVERIAREWARDEDVIDEO, RequestState.Completed);
        ObveRia.Instance.onAdLoadSuccess(AdNetworkName.OBVERIAREWARDEDVIDEO, AdFormat.REWARDED); //central listener
    }

    /// <summary>
    /// Failure uses the same OBVERIAREWARDEDVIDEO entry as the success handler above, so the two
    /// outcomes overwrite one state.
    /// </summary>
    public void didFailToLoadRewardedVideoEvent(string location)
    {
        ObveRia.Instance.getMediationManager().changeAdNetworkLoadState(AdNetworkName.OBVERIAREWARDEDVIDEO, RequestState.Failed);
        ObveRia.Instance.onAdLoadFailed(AdNetworkName.OBVERIAREWARDEDVIDEO, AdFormat.REWARDED); //central listener

    }

    public void didDisplayRewardedVideoEvent(string location)
    {
        ObveRia.Instance.onAdShowSuccess(AdNetworkName.OBVERIAREWARDEDVIDEO, AdFormat.REWARDED); //central listener
    }

    /// <summary>
    /// dataString is read as JSON holding a "reward" value; for {"reward":"5"}, rewardAmount
    /// becomes 5.
    /// </summary>
    public void didCompleteRewardedVideoEvent(string dataString)
    {
        JSONNode rewardData = JSONNode.Parse(dataString);
        // Only the read and conversion of "reward" are guarded. Text that is not a number throws
        // FormatException, which is swallowed, so a bad reward value never blocks the completion
        // event below.
        try
        {
            int rewardAmount = System.Convert.ToInt32((string)rewardData["reward"]);

            //place any code that needs to run when rewardedVideo is completed and rewarded by the sdk
        }
        catch (Exception)
        {

        }

        // Raised after the try whether or not the reward converted.
        ObveRia.Instance.onRewardedVideoAdCompleted(AdNetworkName.OBVERIAREWARDEDVIDEO); //central listener

    }

    /// <summary>
    /// Closing reports only the close; completion comes from didCompleteRewardedVideoEvent alone.
    /// </summary>
    public void didCloseRewardedVideoEvent(string location)
    {
        ObveRia.Instance.onAdClosed(AdNetworkName.OBVERIAREWARDEDVIDEO, AdFormat.REWARDED); //central listener

    }

    public void didClickRewardedVideoEvent(string location)
    {
        //event not supported by ObveRia rewarded video sdk
    }

    /// <summary>
    /// The error text is dropped; nothing reaches the central listener.
    /// </summary>
    public void onAppItUpErrorEvent(string error)
    {

    }

    public void didInitializeEvent(string data)
    {
        // Convert.ToBoolean accepts "true" or "false" in any letter case; any other text throws
        // here, and then neither network is reported as initialized.
        bool result = System.Convert.ToBoolean(data);

        // One parsed result is reported for both ObveRia entries, so the interstitial and
        // rewarded-video networks always share the same initialization outcome.
        ObveRia.Instance.onAdNetworkInitialized(AdNetworkName.OBVERIA, result, false);
        ObveRia.Instance.onAdNetworkInitialized(AdNetworkName.OBVERIAREWARDEDVIDEO, result, false);

    }

    #endregion
}
