using UnityEngine;

//Advertisement ID Wrapper Class for Android Apps
public class AdvertisementIdentifierWrapper
{
    //setup the java classes for communication
    //Android Activity Context
    static AndroidJavaObject activityContext = null;
    //Plugin
    static AndroidJavaObject _plugin = null;

    public static bool init(string gameObjectName)
    {
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        using (AndroidJavaClass AdvertisingIDUnityWrapper= new AndroidJavaClass("com.obveria.sdk.deviceid.AdvertisingIDUnityWrapper"))
        {
            _plugin = AdvertisingIDUnityWrapper.CallStatic<AndroidJavaObject>("getInstance");
        }

        return _plugin.Call<bool>("generateAdvertisingId", activityContext, gameObjectName);
    }
}
