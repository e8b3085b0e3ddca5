/*
 * Builds, sends and decodes the /getAdNetworks request that picks which ad networks to use for a
 * scene and ad type. SendPostRequest starts a coroutine that packs the package name, SDK version,
 * stored region, store, scene and ad type into JSON, compresses it and sends it through a
 * NetworkLayer found in the scene. The coroutine polls until the request is done or about three
 * seconds of frame time pass, then unpacks the reply, possibly gzip-encoded, and stores any
 * session token in PlayerPrefs. It then reports to RTBManager, either as a failure or as a CAScene
 * holding the network order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using SimpleJSON;


/// <summary>
/// Class to handle sending post requests(RTB API calls).
/// </summary>
public class RTBNetworkManager
{
    #region Singleton

    /// <summary>
    /// Created lazily by Instance; the class holds no other state, so every caller shares one empty
    /// object.
    /// </summary>
    private static RTBNetworkManager _instance;

    public static RTBNetworkManager Instance
    {

        get
        {
            // The first read creates the instance and later reads return the same one.
            if (_instance == null)
            {
                _instance = new RTBNetworkManager();
            }
            return _instance;
        }

    }


    #endregion Singleton

    #region  RTB Request
    /// <summary>
    /// Sends request to /getAdNetworks API
    /// </summary>
    /// <param name="requestedAdType"></param>
    /// <param name="sceneIndex"></param>
    /// <param name="sceneID"></param>
    public void SendPostRequest(AdFormat requestedAdType, int sceneIndex, PlaceholderName sceneID)
    {
        // The request coroutine runs on the ObveRia instance, so it only progresses while that
        // object is active.
        ObveRia.Instance.StartCoroutine(getAdNetworksListFromAPI(requestedAdType, sceneIndex, sceneID));
    }
    #endregion RTB Request

    #region  Network Request Helper Methods


    /// <summary>
    /// This method is used to sync with server. It takes url(int) and data to send as JSON string and sends the request through the NetworkLayer.
    /// </summary>
    /// <param name="url"></param>
    /// <param name="strJson"></param>
    /// <returns></returns>
    private WWW NetworkCall(int url, string strJson)
    {
        // The scene is searched on every call, and a null return tells the caller that nothing was
        // sent.
        NetworkLayer networkLayer = UnityEngine.Object.FindObjectOfType<NetworkLayer>();
        if (networkLayer != null)
            return networkLayer.syncWithServer(url, strJson);
        else
            return null;
    }

    /// <summary>
    /// Sends request to /getAdNetworks API and gets response in getResponseString
    /// </summary>
    /// <param name="requestedAdType"></param>
    /// <param name="sceneIndex"></param>
    /// <param name="sceneID"></param>
    /// <returns></returns>
    IEnumerator getAdNetworksListFromAPI(AdFormat requestedAdType, int sceneIndex, PlaceholderName sceneID)
    {
        JSONClass requestJson = new JSONClass();

        //Packpage & SDK version
        requestJson.Add("package", ObveRia.Instance.bundleIdentifier);
        requestJson.Add("sdkVersion", "90");

        //Region
        requestJson["region"] = PlayerPrefs.GetString("ObveRia_Region", string.Empty);

        //Store
        requestJson["store"].AsInt = (int)ObveRia.Instance.platform;

        //SceneID
        requestJson["sceneID"].AsInt = (int)sceneID;

        //AdType
        requestJson["adType"].AsInt = (int)requestedAdType;

        // The body is compressed before sending, and the number 3 is handed to NetworkLayer
        // unchanged as the URL selector.
        string compressedJson = CAAdnetworkUtils.CompressJson(requestJson.ToString());

        WWW www = NetworkCall(3, compressedJson);
        // Without a NetworkLayer in the scene nothing is sent, and the request counts as failed.
        if (www == null)
        {
            RTBManager.Instance.onRequestFailed(requestedAdType, sceneIndex);
            yield break;
        }

        // The timer adds Time.deltaTime once per frame, so it measures scaled game time; at 60 fps
        // the three-second limit is passed after about 180 frames.
        float timer = 0.0f;
        float timeOut = 3f;
        bool failed = false;

        while (!www.isDone)
        {
            // The check runs before the add, so the loop fails on the first frame after the timer
            // is already above 3.
            if (timer > timeOut)
            {
                failed = true;
                break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        // A timeout and an HTTP error take the same path and log the same message, and the request
        // is disposed before the failure is reported.
        if (failed || !string.IsNullOrEmpty(www.error))
        {
            CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, "RTB API Response Timed Out...", www.error, string.Empty);

            RTBManager.Instance.onRequestFailed(requestedAdType, sceneIndex);
            www.Dispose();
            yield break;
        }

        // The text must be read before Dispose, since the request object is not used afterwards.
        string responseString = getResponseString(www);
        www.Dispose();

        JSONNode response = JSONNode.Parse(responseString);
        // Success needs a message containing "completed". ToString keeps the JSON quotes, but
        // Contains still matches. An empty reply from a failed unzip fails this check.
        if (response != null && response["message"] != null && response["message"].ToString().Contains("completed"))
        {
            if (response["sessionToken"] != null)
            {
                // The token is kept in PlayerPrefs for later reads, and a reply without one leaves
                // any stored token in place.
                PlayerPrefs.SetString("sessionToken", (string)response["sessionToken"]);
            }

            // convertResponseToScene checks the message again, so it returns a scene here.
            RTBManager.Instance.onRequestSucceedWithScene(requestedAdType, sceneIndex, convertResponseToScene(response, requestedAdType));


        }
        else
        {
            RTBManager.Instance.onRequestFailed(requestedAdType, sceneIndex);
        }

        yield break;


    }


    /// <summary>
    /// Gets response string from www and handles unzipping
    /// </summary>
    /// <param name="www"></param>
    /// <returns></returns>
    private string getResponseString(WWW www)
    {
        string encoding = null;

        // Only these two exact header spellings are looked up; any other casing, or no header at
        // all, returns the raw text.
        Dictionary<string, string> responseDictionary = www.responseHeaders;
        if (responseDictionary.ContainsKey("Content-Encoding"))
        {
            encoding = responseDictionary["Content-Encoding"];
        }
        else if (responseDictionary.ContainsKey("CONTENT-ENCODING"))
        {
            encoding = responseDictionary["CONTENT-ENCODING"];
        }

        if (encoding == null)
        {
            return www.text;
        }

        // Lowercasing lets "GZIP" match, but only "gzip" and "binary/octet stream" trigger
        // unzipping; any other encoding returns the raw text.
        encoding = encoding.ToLower();
        if (encoding.Equals("gzip") || encoding.Equals("binary/octet stream"))
        {
            string responseString = string.Empty;

            try
            {
                responseString = CAAdnetworkUtils.UnZip(www.text);
            }
            catch (System.Exception e)
            {

                // A failed unzip returns an empty string and is logged at INFO level, not passed
                // on as an exception.
                responseString = string.Empty;
                CALogManager.Instance.Log(CALogManager.LogType.INFO, GetType().Name, MethodBase.GetCurrentMethod().Name, "Uncompression gave error..." + e.Message, string.Empty);
            }

            return responseString;

        }
        return www.text;
    }

    /// <summary>
    /// Converts JSON response of /getAdNetworks to CAScene object.
    /// </summary>
    /// <param name="response"></param>
    /// <param name="requestedAdType"></param>
    /// <returns></returns>
    private CAScene convertResponseToScene(JSONNode response, AdFormat requestedAdType)
    {
        CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, "convertResponseToScene", "Response  : " + response.ToString(), string.Empty);
        CAScene placeHolderDetails = null;
        // Returns null when the message is not completed. Ad formats other than interstitial and
        // rewarded get a CAScene with neither detail object set.
        if (response["message"] != null && response["message"].ToString().Contains("completed"))
        {
            placeHolderDetails = new CAScene();

            if (requestedAdType == AdFormat.INTERSTITIAL)
            {
                placeHolderDetails.interstitialAndVideoDetails = new CAInterstitialMediationDetails();
                // Only the first sequence is read. For example, interstitialAndVideo
                // [{"adID":2},{"adID":5}] gives a two-entry networkList holding 2 and 5 cast to
                // AdNetworkNameInterstitial.
                placeHolderDetails.interstitialAndVideoDetails.networkList = new AdNetworkNameInterstitial[response["sequences"][0]["interstitialAndVideo"].Count];
                for (int index = 0; index < response["sequences"][0]["interstitialAndVideo"].Count; index++)
                {
                    placeHolderDetails.interstitialAndVideoDetails.networkList[index] = (AdNetworkNameInterstitial)response["sequences"][0]["interstitialAndVideo"][index]["adID"].AsInt;
                }
            }
            else if (requestedAdType == AdFormat.REWARDED)
            {
                placeHolderDetails.rewardedVideoDetails = new CARewardedVideoMediationDetails();
                // The rewarded branch reads the first sequence's rewardedVideo list the same way,
                // casting each adID to AdNetworkNameRewardedVideo.
                placeHolderDetails.rewardedVideoDetails.networkList = new AdNetworkNameRewardedVideo[response["sequences"][0]["rewardedVideo"].Count];
                for (int index = 0; index < response["sequences"][0]["rewardedVideo"].Count; index++)
                {
                    placeHolderDetails.rewardedVideoDetails.networkList[index] = (AdNetworkNameRewardedVideo)response["sequences"][0]["rewardedVideo"][index]["adID"].AsInt;
                }
            }

        }

        return placeHolderDetails;
    }


    #endregion  Network Request Helper Methods

}
