/*
 * Buys or restores products through AppStore; both paths end in Unlock. For the ad-removal
 * product, Unlock stores a PlayerPrefs flag under the product id, updates the main menu's button
 * and tells mediation to hide ads.
 */
using UnityEngine;

public class GSF_InAppController : MonoBehaviour
{
    public static GSF_InAppController Instance;

    // Product 0 removes the ads.
    static readonly string[] products = { "real.gangster.crime_rds" };

    void Awake()
    {
        Instance = this;
    }

    public void BuyInAppProduct(int index)
    {
        // An index outside products throws here, before any purchase starts.
        string id = products[index];
        AppStore.Purchase(id, paid =>
        {
            if (paid)
                Unlock(id);
            else
                Debug.Log("Purchase failed: " + id);
        });
    }

    public void RestorePurchases()
    {
        AppStore.Restore(ids =>
        {
            if (ids.Length == 0)
                Debug.Log("Nothing to restore");
            foreach (string id in ids)
                Unlock(id);
        });
    }

    void Unlock(string id)
    {
        // Any other id, restored ones included, is ignored.
        if (id != products[0])
            return;
        PlayerPrefs.SetInt(id, 1);
        MainMenu menu = FindObjectOfType<MainMenu>();
        // When no MainMenu is loaded, only the flag and mediation are updated.
        if (menu)
            menu.removeAddButtonDisable();
        ObveRia.Instance.getMediationManager().isHideAds = true;
        Debug.Log("Ads removed");
    }
}
