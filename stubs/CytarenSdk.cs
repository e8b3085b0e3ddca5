// Stands in for the Cytaren ad SDK: interstitials are only logged; a rewarded video "plays" and
// ends on the next frame.
using UnityEngine;

public class CytarenSdk
{
    public static readonly CytarenSdk Instance = new();

    public void ShowInterstitial() => Debug.Log("CytarenSdk: interstitial shown");

    public static void PlayVideo(Action done)
    {
        Debug.Log("CytarenSdk: rewarded video played");
        Engine.Post(done);
    }
}
