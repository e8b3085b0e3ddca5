// Stands in for the Java side of the Android build, as AndroidJavaClass finds it by the Java class
// name: Unity's player activity and ObveRia's advertising-id plugin, which answers the given
// object's onAdvertisingIdReceived(id) on the next frame.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static object currentActivity = new object();
    }
}

namespace com.obveria.sdk.deviceid
{
    public class AdvertisingIDUnityWrapper
    {
        static readonly AdvertisingIDUnityWrapper instance = new AdvertisingIDUnityWrapper();

        public static AdvertisingIDUnityWrapper getInstance()
        {
            return instance;
        }

        public bool generateAdvertisingId(object activity, string gameObjectName)
        {
            string id = Guid.NewGuid().ToString();
            Engine.Post(() => GameObject.Find(gameObjectName)?.SendMessage("onAdvertisingIdReceived", id));
            return true;
        }
    }
}
