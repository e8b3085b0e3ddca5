/*
 * Xunit tests of ad mediation in the AdTest scene, run on the stub engine. Each test loads the
 * scene, then acts on it by clicking its buttons, calling ObveRia directly or sending native
 * callback messages to the ObveRiaListener object. It then steps or runs frames and checks network
 * states, the request, impression and click counters in CAAdnetworkUtils, log lines, PlayerPrefs
 * and the per-scene network lists. Many answers arrive on a later frame, so a step or a timed run
 * sits between an action and the check on its result. Counters are read before acting and checked
 * as differences, not as absolute counts.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static AdNetworkName;
using static RequestState;

public class AdTests : GameTest
{
    public AdTests()
    {
        // Clears CAAdColonyManager's private static _instance by reflection and turns
        // NativeAdLoader.NoFill off, so neither an earlier AdColony set-up nor a forced no-fill
        // carries into this test.
        typeof(CAAdColonyManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        NativeAdLoader.NoFill = false;
    }

    static MediationManager Mm => ObveRia.Instance.getMediationManager();
    static AdNetwork Net(AdNetworkName n) => Mm.getAdNetworkFromHashTable(n);
    static int Count(Dictionary<AdNetworkName, int> counts, AdNetworkName n) => counts.GetValueOrDefault(n);
    /// <summary>
    /// Calls a method on ObveRiaListener by SendMessage with an optional string, standing in for a
    /// callback from the native side.
    /// </summary>
    static void Native(string method, string arg = null) => Find("ObveRiaListener").SendMessage(method, arg);
    /// <summary>
    /// Takes the list as a plain Array and copies it to int[] so Assert.Equal compares it element
    /// by element with the expected ids.
    /// </summary>
    static int[] Ids(Array list) => list.Cast<int>().ToArray();
    static void Rtb(ObveRia o) => o.isRTB = true;

    // The settings are applied between the scene's Awake and ObveRia's Start, as a scene file sets them.
    static void LoadAdTest(Action<ObveRia> settings = null)
    {
        SceneManager.LoadScene("AdTest");
        Engine.Step();
        settings?.Invoke(ObveRia.Instance);
        // A second of frames lets Start run and lets answers posted for later frames arrive before
        // the test acts.
        Engine.Run(1);
    }

    [Fact]
    public void AdTestShowAdRunsInterstitialWhoseDisplayAndCloseComeBackThroughListener()
    {
        LoadAdTest();
        var net = Net(REVMOBFULLSCREEN);
        int shown = Count(CAAdnetworkUtils.impressions, REVMOBFULLSCREEN);
        Engine.Click(Find("BtnShowAd1"));
        // shownForSceneIndex is set as soon as the click returns, while the impression below is
        // only counted after a frame.
        Assert.Equal(1, net.shownForSceneIndex);
        Engine.Step();
        Assert.Equal(shown + 1, Count(CAAdnetworkUtils.impressions, REVMOBFULLSCREEN));
        Assert.Equal(Idle, net.isAdLoaded);
        // Within 0.04 seconds the close comes back: the index returns to -1 and isAdLoaded moves
        // from Idle to Completed.
        Engine.Run(0.04f);
        Assert.Equal(-1, net.shownForSceneIndex);
        Assert.Equal(Completed, net.isAdLoaded);
    }

    [Fact]
    public void AdTestBannerShowsOnceWithItsImpressionAndHidesAndUnpaidStoreChangesNothing()
    {
        LoadAdTest();
        int shown = Count(CAAdnetworkUtils.impressions, ADMOBBANNER);
        for (int i = 0; i < 2; i++)
        {
            Engine.Click(Find("BtnShowBanner"));
            Engine.Step();
        }
        // Assert.Single with a predicate passes only when exactly one log line starts with the
        // request text, so the second click must not request the banner again.
        Assert.Single(Log.ToString().Split('\n'), line => line.StartsWith("AdMob: banner admob-banner requested, Banner at Bottom, consent False"));
        Assert.Contains("AdMob: banner admob-banner shown", Log.ToString());
        Assert.Equal(shown + 1, Count(CAAdnetworkUtils.impressions, ADMOBBANNER));
        Engine.Click(Find("BtnHideBanner"));
        Engine.Step();
        Assert.Contains("AdMob: banner admob-banner hidden", Log.ToString());
        Assert.Equal(-1, Net(ADMOBBANNER).shownForSceneIndex);
        Engine.Click(Find("BtnRemoveAds"));
        Engine.Click(Find("BtnRestore"));
        // The step lets the store's posted answers arrive; with AppStore.Paid not set by this test
        // they report nothing bought, so no flag is stored.
        Engine.Step();
        Assert.False(PlayerPrefs.HasKey("real.gangster.crime_rds"));
        Assert.False(Mm.isHideAds);
    }

    [Fact]
    public void PaidRemoveAdsStoresFlagAndHidesAds()
    {
        LoadAdTest();
        AppStore.Paid = true;
        Engine.Click(Find("BtnRemoveAds"));
        Engine.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("real.gangster.crime_rds"));
        Assert.True(Mm.isHideAds);
        Engine.Click(Find("BtnShowBanner"));
        // Checked without a step: once ads are hidden, the click logs no banner line.
        Assert.DoesNotContain("AdMob: banner", Log.ToString());
    }

    [Fact]
    public void MediationStartWithRtbInitializesEveryNetworkRequestsInterstitialsAndFetchesSceneLists()
    {
        LoadAdTest(Rtb);
        // Walks every AdNetworkName value from OBVERIA to ADCOLONYREWARDEDVIDEO in numeric order
        // and passes the name as the assertion message, so a failure says which network.
        for (var n = OBVERIA; n <= ADCOLONYREWARDEDVIDEO; n++)
            Assert.True(Net(n).isInitialized, n.ToString());
        Assert.All(new[] { APPLOVININTERSTITIAL, STARTAPPINTERSTITIAL, REVMOBFULLSCREEN, ADCOLONY }, n => Assert.Equal(Completed, Net(n).isAdLoaded));
        // With RTB on, the lists are the ones fetched at start, not the ones built from the
        // scenes; without RTB scene 0 gets 1, 3, 5, as the next test checks.
        Assert.Equal(new[] { 6, 3, 5 }, Ids(Mm.scenesArray[0].interstitialAndVideoDetails.networkList));
        Assert.Equal(new[] { 3, 6, 5 }, Ids(Mm.scenesArray[1].interstitialAndVideoDetails.networkList));
        Assert.Equal(new[] { 6, 5 }, Ids(Mm.scenesArray[2].interstitialAndVideoDetails.networkList));
    }

    [Fact]
    public void MediationStartWithoutRtbBuildsTheTableFromTheScenes()
    {
        LoadAdTest();
        // Order() sorts the keys by AdNetworkName value, so the expected array is written in that
        // order and the table's own key order does not matter.
        Assert.Equal(new[] { OBVERIA, APPLOVININTERSTITIAL, APPLOVINREWARDEDVIDEO, STARTAPPINTERSTITIAL, REVMOBFULLSCREEN, ADCOLONY, ADCOLONYREWARDEDVIDEO, ADMOBBANNER, ADMOBNATIVE },
            Mm.adNetworksObjHashTable.Keys.Cast<AdNetworkName>().Order());
        Assert.True(Net(OBVERIA).isInitialized);
        Assert.Equal(Completed, Net(APPLOVININTERSTITIAL).isAdLoaded);
        Assert.Equal(new[] { 1, 3, 5 }, Ids(Mm.scenesArray[0].interstitialAndVideoDetails.networkList));
    }

    [Fact]
    public void ShowInterstitialShowsFirstLoadedNetworkAndSavesRequestImpressionClick()
    {
        LoadAdTest();
        // APPLOVININTERSTITIAL's request count is read as well and must not move, so only
        // REVMOBFULLSCREEN is requested by the show.
        int req = Count(CAAdnetworkUtils.requests, REVMOBFULLSCREEN), next = Count(CAAdnetworkUtils.requests, APPLOVININTERSTITIAL);
        int imp = Count(CAAdnetworkUtils.impressions, REVMOBFULLSCREEN), clk = Count(CAAdnetworkUtils.clicks, REVMOBFULLSCREEN);
        ObveRia.Instance.ShowInterstitial(1);
        Engine.Step();
        Native("UserClickedInTheAd", "Fullscreen");
        Native("UserClickedInTheAd", "Fullscreen"); // a second click on the same ad is not saved again
        Assert.DoesNotContain("ERROR", Log.ToString());
        Assert.Equal(req + 1, Count(CAAdnetworkUtils.requests, REVMOBFULLSCREEN));
        Assert.Equal(next, Count(CAAdnetworkUtils.requests, APPLOVININTERSTITIAL));
        Assert.Equal(imp + 1, Count(CAAdnetworkUtils.impressions, REVMOBFULLSCREEN));
        Assert.Equal(clk + 1, Count(CAAdnetworkUtils.clicks, REVMOBFULLSCREEN));
    }

    [Fact]
    public void ShowAdWithoutLoadedAdReportsFailureStartsLoadAndTriesNext()
    {
        LoadAdTest();
        // Marks REVMOBFULLSCREEN as failed, so the show below has to pass over it.
        Native("AdDidFail", "Fullscreen");
        int shown = Count(CAAdnetworkUtils.impressions, APPLOVININTERSTITIAL);
        ObveRia.Instance.ShowInterstitial(1);
        var failed = Net(REVMOBFULLSCREEN);
        // Passed over at once, it is never marked as shown; one step later its new load has
        // completed, while the next network took the impression.
        Assert.Equal(-1, failed.shownForSceneIndex);
        Engine.Step();
        Assert.Equal(Completed, failed.isAdLoaded);
        Assert.Equal(shown + 1, Count(CAAdnetworkUtils.impressions, APPLOVININTERSTITIAL));
    }

    [Fact]
    public void SkipFirstSkipsTheSessionsFirstShowAndFailoverIsMarkedOnTheLast()
    {
        LoadAdTest(Rtb);
        Mm.scenesArray[0].interstitialAndVideoDetails.skipFirst = true;
        int req = Count(CAAdnetworkUtils.requests, REVMOBFULLSCREEN), last = Count(CAAdnetworkUtils.requests, STARTAPPINTERSTITIAL);
        ObveRia.Instance.ShowInterstitial(0);
        Assert.Equal(req, Count(CAAdnetworkUtils.requests, REVMOBFULLSCREEN));
        Native("AdDidFail", "Fullscreen");
        Native("onAppLovinEventReceived", "LOADINTERFAILED");
        ObveRia.Instance.ShowInterstitial(0);
        // With the first two networks failed by the callbacks above, only the last one,
        // STARTAPPINTERSTITIAL, is marked isFailOver, and it gets exactly one request.
        Assert.Equal((false, false, true), (Net(REVMOBFULLSCREEN).isFailOver, Net(APPLOVININTERSTITIAL).isFailOver, Net(STARTAPPINTERSTITIAL).isFailOver));
        Assert.Equal(last + 1, Count(CAAdnetworkUtils.requests, STARTAPPINTERSTITIAL));
        Engine.Run(0.1f);
        Assert.False(Net(STARTAPPINTERSTITIAL).isFailOver);
        int stats = Server.StatsBodies.Count;
        Native("AdDidFail", "Fullscreen");
        Native("onAppLovinEventReceived", "LOADINTERFAILED");
        // With all three marked failed (failedLoadAd moves STARTAPPINTERSTITIAL, as the next test
        // shows), the show has no network left to try.
        Native("failedLoadAd", "no fill");
        ObveRia.Instance.ShowInterstitial(0);
        Engine.Run(0.5f);
        Assert.Equal(stats + 1, Server.StatsBodies.Count); // only the failover's failure sends the stats
    }

    [Fact]
    public void NativeCallbacksChangeTheirNetworksState()
    {
        LoadAdTest(Rtb);
        Native("onAppLovinEventReceived", "LOADINTERFAILED");
        Native("onAppLovinEventReceived", "LOADEDREWARDED");
        Native("failedLoadAd", "no fill");
        Native("AdDidFail", "Fullscreen");
        Native("VideoLoaded");
        Native("RewardedVideoNotCompletelyLoaded");
        Native("didSucceedToLoadRewardedVideoEvent", "AdTest");
        Native("didInitializeEvent", "false");
        var names = new[] { APPLOVININTERSTITIAL, APPLOVINREWARDEDVIDEO, STARTAPPINTERSTITIAL, REVMOBFULLSCREEN, REVMOBVIDEO, REVMOBREWARDEDVIDEO, OBVERIAREWARDEDVIDEO };
        // The seven load callbacks above are sent in the same order as these names, so each
        // expected state lines up with one callback.
        Assert.Equal(new[] { Failed, Completed, Failed, Failed, Completed, Failed, Completed }, names.Select(n => Net(n).isAdLoaded));
        Assert.False(Net(OBVERIA).isInitialized || Net(OBVERIAREWARDEDVIDEO).isInitialized);
        Native("didCloseAd");
        Assert.Equal(Requested, Net(STARTAPPINTERSTITIAL).isAdLoaded);
        // Joins every network's load state, initialized flag and shown index, so the comparison
        // below catches a change to any of them.
        string State() => string.Join(",", Mm.adNetworksObjHashTable.Values.Cast<AdNetwork>().Select(a => $"{a.isAdLoaded}{a.isInitialized}{a.shownForSceneIndex}"));
        string before = State();
        Native("onAppLovinEventReceived", "SOMETHINGELSE");
        Native("AdDidReceive", "Banner");
        Assert.Equal(before, State());
        Native("didCloseRewardedVideoEvent", "AdTest"); // closed early: no completion
        Assert.DoesNotContain("onRewardedVideoAdCompleted: OBVERIAREWARDEDVIDEO", Log.ToString());
        Native("didCompleteRewardedVideoEvent", "{\"reward\":\"10\"}");
        Assert.Contains("onRewardedVideoAdCompleted: OBVERIAREWARDEDVIDEO", Log.ToString());
    }

    [Fact]
    public void ListenerMatchesAppLovinTokensBySubstringAndRefusesBadInitString()
    {
        LoadAdTest();
        var inter = Net(APPLOVININTERSTITIAL);
        Native("onAppLovinEventReceived", "LOADINTERFAILED");
        // Set failed first, then loaded by a token that holds LOADEDINTER among other text, so
        // load tokens are matched as substrings.
        Native("onAppLovinEventReceived", "AL:LOADEDINTER:zone");
        Assert.Equal(Completed, inter.isAdLoaded);
        Native("onAppLovinEventReceived", "LOADINTERFAILED:204"); // the failure alone needs the exact string
        Assert.Equal(Completed, inter.isAdLoaded);
        Native("onAppLovinEventReceived", "AL:LOADEDREWARDED");
        Assert.Equal(Completed, Net(APPLOVINREWARDEDVIDEO).isAdLoaded);
        Native("didInitializeEvent", "FALSE");
        Native("didInitializeEvent", "yes");
        // OBVERIA is initialized after a plain load, as the table test shows; the last string
        // sent, yes, leaves it uninitialized, so it is not taken as success.
        Assert.False(Net(OBVERIA).isInitialized);
    }

    [Fact]
    public void RtbCompletedReplyReplacesRewardedListSavesTokenAndLoadsIt()
    {
        LoadAdTest(Rtb);
        string token = PlayerPrefs.GetString("sessionToken");
        RTBNetworkManager.Instance.SendPostRequest(AdFormat.REWARDED, 0, PlaceholderName.AdTest);
        Engine.Run(1);
        Assert.Equal(new[] { 8, 4 }, Ids(Mm.scenesArray[0].rewardedVideoDetails.networkList));
        Assert.NotEqual(token, PlayerPrefs.GetString("sessionToken"));
        Assert.Equal(Completed, Net(REVMOBREWARDEDVIDEO).isAdLoaded);
    }

    [Fact]
    public void RtbOtherMessageErrorAndTimeoutCountAsFailedAndLoadFromOldList()
    {
        LoadAdTest();
        var layer = Find<NetworkLayer>("ObveRiaListener");
        var rewarded = Net(APPLOVINREWARDEDVIDEO);
        string token = PlayerPrefs.GetString("sessionToken");
        // Marks APPLOVINREWARDEDVIDEO failed before each request, so its state afterwards shows
        // whether the rewarded ad was loaded again from the list.
        void Fetch(float seconds)
        {
            Native("onAppLovinEventReceived", "LOADREWARDEDFAILED");
            RTBNetworkManager.Instance.SendPostRequest(AdFormat.REWARDED, 0, PlaceholderName.None);
            Engine.Run(seconds);
        }
        // The first request goes to the usual server; the list and token checked at the end are
        // unchanged by it, yet the rewarded ad loads again from the old list.
        Fetch(1);
        Assert.Equal(Completed, rewarded.isAdLoaded);
        // Starting and stopping a listener on port 0 yields a port the system just handed out and
        // that nothing listens on now, so the request is refused.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        port.Stop();
        layer.serverUrl = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
        Fetch(1);
        Assert.Equal(Completed, rewarded.isAdLoaded);
        // This listener is left open but never accepts, so the connection is made and no answer
        // ever comes: the request can only end by timing out.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        layer.serverUrl = $"http://127.0.0.1:{((IPEndPoint)silent.LocalEndpoint).Port}/";
        Fetch(2.5f);
        // Still failed after 2.5 seconds and Completed one second later, so the request gives up
        // between 2.5 and 3.5 seconds after it was sent.
        Assert.Equal(Failed, rewarded.isAdLoaded);
        Engine.Run(1);
        silent.Stop();
        Assert.Equal(Completed, rewarded.isAdLoaded);
        Assert.Equal(new[] { 4, 10 }, Ids(Mm.scenesArray[0].rewardedVideoDetails.networkList));
        Assert.Equal(token, PlayerPrefs.GetString("sessionToken"));
        UnityEngine.Object.Destroy(layer); // no network layer left: the request fails at once
        Fetch(0.1f);
        Assert.Equal(Completed, rewarded.isAdLoaded);
    }

    [Fact]
    public void AdColonyStartsWithConsentAndBothZonesInitializeAndAdmobGetsConsent()
    {
        LoadAdTest();
        Assert.Contains("AdColony: configure app-adcolony zones vz-interstitial,vz-rewarded consent 0", Log.ToString());
        Assert.True(Net(ADCOLONY).isInitialized && Net(ADCOLONYREWARDEDVIDEO).isInitialized);
        Assert.Equal(Completed, Net(ADCOLONY).isAdLoaded);
        Assert.False(CAAdmob.Instance.getUserConsent());
    }

    [Fact]
    public void AdmobNativeAdLoadsWhenMediationStartsAndIsAvailableUntilOneGuiPass()
    {
        LoadAdTest();
        var native = Net(ADMOBNATIVE);
        Assert.True(native.isInitialized);
        // The native ad is already loaded by the end of LoadAdTest; one onGUIForNativeAd pass uses
        // it up.
        Assert.True(native.isAdAvailable());
        Assert.Contains("onAdLoadSuccess: ADMOBNATIVE", Log.ToString());
        Mm.configureAdmobNativeAd(0, Find("AdTest"), "image1.png", "image2.png");
        Mm.onGUIForNativeAd(0);
        Assert.False(native.isAdAvailable());
        NativeAdLoader.NoFill = true;
        native.requestAd();
        Engine.Step();
        Assert.Equal(Failed, native.isAdLoaded);
    }

    [Fact]
    public void AdColonyInitializesOnlyOnce()
    {
        var manager = new CAAdColonyManager();
        manager.initialize("app", "zone1", "zone2", true);
        // The second call, with consent false, is ignored: only one configure line is logged, and
        // it carries the first call's consent, 1.
        manager.initialize("app", "zone1", "zone2", false);
        Assert.Single(Log.ToString().Split('\n'), line => line.StartsWith("AdColony: configure"));
        Assert.Contains("consent 1", Log.ToString());
    }

    [Fact]
    public void DeviceIdFromTheJavaSideStartsMediationOnAndroid()
    {
        Application.platform = RuntimePlatform.Android;
        Load("AdTest");
        // Load is used here instead of LoadAdTest; on Android mediation waits for the advertising
        // id, which the Java stub posts for the next frame, so the table stays empty until one
        // step.
        Assert.Empty(Mm.adNetworksObjHashTable);
        Engine.Step();
        Assert.True(Guid.TryParse(ObveRia.Instance.deviceId, out _));
        Assert.Equal(ObveRia.Instance.deviceId, Mm.uniqueDeviceID);
        Assert.NotNull(Net(OBVERIA));
    }
}
