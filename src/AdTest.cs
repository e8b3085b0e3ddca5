/*
 * Forwards public, parameter-light calls to the shared ObveRia ad instance and GSF_InAppController
 * purchase instance, so UI events can show or hide ads and buy or restore products.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdTest : MonoBehaviour
{
    public void ShowAd(int num)
    {
        ObveRia.Instance.ShowInterstitial(num);
    }

    public void ShowBanner()
    {
        ObveRia.Instance.ShowBanner(0);
    }

    public void HideBanner()
    {
        ObveRia.Instance.HideBanner();
    }

    public void RemoveAds()
    {
        // The product index is fixed at 0 rather than taken from the caller.
        GSF_InAppController.Instance.BuyInAppProduct(0);
    }



    public void Restore()
    {
        GSF_InAppController.Instance.RestorePurchases();
    }

}
