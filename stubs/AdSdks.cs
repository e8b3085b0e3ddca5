// Stands in for the ad SDKs: Google Mobile Ads' request, banner view and native template loader
// (their events come on the next frame), GoogleMobileAds.Common and Unity Ads (names only),
// AdColony's C# API, and the native plugins of AppLovin, StartApp, RevMob and ObveRia's own SDK. The
// native plugins answer on later frames, one event a frame, by SendMessage to the listener object,
// with the method names and arguments ObveRiaListener handles.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest(bool consent)
    {
        internal readonly bool Consent = consent;
    }

    // Shown, it opens; hidden, it closes. Leaving the app through it takes a user's tap, which
    // nothing here makes, so that event keeps no handlers.
    public class BannerView(string adUnitId, Enum size, Enum position)
    {
        public event EventHandler Loaded, Opened, Closed;
        public event EventHandler LeftApplication { add { } remove { } }

        public void LoadAd(AdRequest request)
        {
            Debug.Log($"AdMob: banner {adUnitId} requested, {size} at {position}, consent {request.Consent}");
            Later("loaded", Loaded);
        }

        public void Show() => Later("shown", Opened);

        public void Hide() => Later("hidden", Closed);

        void Later(string what, EventHandler e) => Engine.Post(() =>
        {
            Debug.Log($"AdMob: banner {adUnitId} {what}");
            e?.Invoke(this, EventArgs.Empty);
        });
    }

    // Loads an ad of one native template; the load fails while NoFill is set (only tests set it).
    public class NativeAdLoader(string templateId)
    {
        public static bool NoFill;

        public event EventHandler Loaded, Failed;

        public void LoadAd(AdRequest request)
        {
            Debug.Log($"AdMob: native template {templateId} requested, consent {request.Consent}");
            Engine.Post(() =>
            {
                Debug.Log($"AdMob: native template {templateId} " + (NoFill ? "failed" : "loaded"));
                (NoFill ? Failed : Loaded)?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}

namespace GoogleMobileAds.Common { public class Utils { } }

namespace UnityEngine.Advertisements { public static class Advertisement { } }

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationAll }

    public class AppOptions
    {
        public bool GdprRequired;
        public string GdprConsentString;
        public AdOrientationType AdOrientation;
    }

    public class Zone { }

    public class InterstitialAd { public string ZoneId; }

    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial, OnOpened, OnClosed;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            Debug.Log("AdColony: configure " + appId + " zones " + string.Join(",", zoneIds) + " consent " + appOptions.GdprConsentString);
            List<Zone> zones = zoneIds.Select(id => new Zone()).ToList();
            Engine.Post(() => OnConfigurationCompleted?.Invoke(zones));
        }

        public static void RequestInterstitialAd(string zoneId)
        {
            Engine.Post(() => OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId }));
        }

        // Opened on the next frame; reward (every zone here) and close on the one after.
        public static void ShowAd(InterstitialAd ad)
        {
            Engine.Post(() =>
            {
                OnOpened?.Invoke(ad);
                Engine.Post(() =>
                {
                    OnRewardGranted?.Invoke(ad.ZoneId, true, "reward", 1);
                    OnClosed?.Invoke(ad);
                });
            });
        }
    }
}

// Sends (method, argument) pairs to the listener object, the first on the next frame, each next
// one a frame later. A missing object drops the message, as the native side does.
static class NativePlugin
{
    internal static void Send(string listener, params string[] calls)
    {
        Next(listener, calls, 0);
    }

    static void Next(string listener, string[] calls, int i)
    {
        if (i >= calls.Length)
            return;
        Engine.Post(() =>
        {
            Debug.Log("Ad plugin -> " + listener + "." + calls[i] + "(" + calls[i + 1] + ")");
            GameObject.Find(listener)?.SendMessage(calls[i], calls[i + 1]);
            Next(listener, calls, i + 2);
        });
    }
}

public static class AppLovin
{
    static string listener;

    public static void InitializeSdk(string sdkKey) { }

    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

    public static void PreloadInterstitial() { Send("LOADEDINTER"); }

    public static void ShowInterstitial() { Send("DISPLAYEDINTER", "HIDDENINTER"); }

    public static void LoadRewardedInterstitial() { Send("LOADEDREWARDED"); }

    public static void ShowRewardedInterstitial() { Send("DISPLAYEDREWARDED", "HIDDENREWARDED"); }

    static void Send(params string[] events)
    {
        NativePlugin.Send(listener, events.SelectMany(e => new[] { "onAppLovinEventReceived", e }).ToArray());
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        static string listener;

        public static void init(string appId, string listenerObjectName) { listener = listenerObjectName; }

        public static void loadAd() { NativePlugin.Send(listener, "didLoadAd", null); }

        public static void showAd() { NativePlugin.Send(listener, "didShowAd", null, "didCloseAd", null); }
    }
}

public static class RevMob
{
    static string listener;

    public static void Start(string appId, string gameObjectName)
    {
        listener = gameObjectName;
        NativePlugin.Send(listener, "SessionIsStarted", null);
    }

    public static void CreateFullscreen() { NativePlugin.Send(listener, "AdDidReceive", "Fullscreen"); }

    public static void ShowFullscreen() { NativePlugin.Send(listener, "AdDisplayed", "Fullscreen", "UserClosedTheAd", "Fullscreen"); }

    public static void CreateVideo() { NativePlugin.Send(listener, "VideoLoaded", null); }

    public static void ShowVideo() { NativePlugin.Send(listener, "VideoStarted", null, "UserClosedTheAd", "Video"); }

    public static void CreateRewardedVideo() { NativePlugin.Send(listener, "RewardedVideoLoaded", null); }

    // RewardedVideoCompleted reports shown, rewarded and closed at once.
    public static void ShowRewardedVideo() { NativePlugin.Send(listener, "RewardedVideoStarted", null, "RewardedVideoCompleted", null); }
}

public static class ObveRiaSdk
{
    static string listener;

    public static void initialize(string appKey, string listenerObjectName, string deviceId, bool consent)
    {
        listener = listenerObjectName;
        NativePlugin.Send(listener, "didInitializeEvent", "true");
    }

    public static void cacheInterstitial(string location) { NativePlugin.Send(listener, "didCacheInterstitial", location); }

    public static void showInterstitial(string location)
    {
        NativePlugin.Send(listener, "didDisplayInterstitialEvent", location, "didCloseInterstitialEvent", location);
    }

    public static void loadRewardedVideo(string location) { NativePlugin.Send(listener, "didSucceedToLoadRewardedVideoEvent", location); }

    public static void showRewardedVideo(string location)
    {
        NativePlugin.Send(listener, "didDisplayRewardedVideoEvent", location,
            "didCompleteRewardedVideoEvent", "{\"reward\":\"10\"}", "didCloseRewardedVideoEvent", location);
    }
}
