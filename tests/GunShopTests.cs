/*
 * Exercises the GunSelection scene: buying guns with saved cash, lending one for a level through a
 * daily try, the try counter kept by RefreshMgr, and the interstitial shown on leaving. Guns sit
 * in slots 0 to 5. Slot n costs 500 × n, is saved as the pref Gun(n+1) and appears in the holder
 * list as n. The helpers re-find the shop and read PlayerPrefs on every access, so each reflects
 * the latest load.
 */
using UnityEngine;
using Xunit;

public class GunShopTests : GameTest
{
    static GunSelection Shop => Find<GunSelection>("GunSelection");

    static List<int> Holder => DataHolderScript.Instance.weaonHolder;

    static int Cash => PlayerPrefs.GetInt("CashReward");

    static int Pref(string key) => PlayerPrefs.GetInt(key);

    /// <summary>
    /// Steps once after the click so the selection shows before the test reads it.
    /// </summary>
    static void Pick(string gun)
    {
        Engine.Click(Find("Btn" + gun));
        Engine.Step();
    }

    /// <summary>
    /// Sets the ads-removed pref before loading, then switches to Android and clicks Next. It
    /// reports whether the shop's ad entry, index 1, is no longer first.
    /// </summary>
    static bool GunShopAdShown(bool adsRemoved)
    {
        PlayerPrefs.SetInt("real.gangster.crime_rds", adsRemoved ? 1 : 0);
        Load("GunSelection");
        Application.platform = RuntimePlatform.Android;
        Engine.Click(Shop.btnNext);
        return !ObveRia.Instance.getMediationManager().scenesArray[1].interstitialAndVideoDetails.IsFirst;
    }

    [Fact]
    public void ShopStartShowsAdOwnedGunsRevokedTrialFreePistolAndTriesLeft()
    {
        // Owned guns 3 and 5 stay while trial gun 4 is revoked, so the holder reads 0, 2 and 4.
        // The shop opens on the free pistol with 3 tries left.
        foreach (var k in new[] { "Gun3", "Gun4", "Gun5", "IsHaveTry", "TryCount" })
            PlayerPrefs.SetInt(k, 1);
        PlayerPrefs.SetInt("CurentGun", 4);
        Load("GunSelection");
        Assert.Contains("CytarenSdk: interstitial shown", Log.ToString());
        Assert.Equal(new[] { 0, 2, 4 }, Holder);
        Assert.Equal((0, 0, 0), (Pref("Gun4"), Pref("TryCount"), Pref("IsHaveTry")));
        Assert.True(Shop.Guns[0].activeSelf && Shop.selectedBar[0].activeSelf);
        Assert.Equal("Free", Shop.car_rates.text);
        Assert.Equal("3", Shop.remianTimes.text);
    }

    [Fact]
    public void PickGunShowsItAloneHighlightedWithPriceBuyTryAndLock()
    {
        Load("GunSelection");
        // AR15 is slot 3 of six, so only it shows, at a price of 500 × 3.
        Pick("AR15");
        Assert.Equal(new[] { false, false, false, true, false, false }, Shop.Guns.Select(g => g.activeSelf));
        Assert.Equal(new[] { false, false, false, true, false, false }, Shop.selectedBar.Select(g => g.activeSelf));
        Assert.Equal("$ 1500", Shop.car_rates.text);
        Assert.True(Shop.btnBuy.activeSelf && Shop.btnTry.activeSelf && Shop.locked.activeSelf && !Shop.btnNext.activeSelf);
    }

    [Fact]
    public void BuyWithEnoughCashSpendsPriceAndOwnsGun()
    {
        PlayerPrefs.SetInt("CashReward", 2000);
        Load("GunSelection");
        Pick("AR15");
        // 2000 − 1500 leaves 500. The success panel lasts 2 s, and slot 3 joins the holder.
        Engine.Click(Shop.btnBuy);
        Assert.Equal((500, 1), (Cash, Pref("Gun4")));
        Assert.True(Shop.purchasesccessfully.activeSelf);
        Engine.Run(2);
        Assert.False(Shop.purchasesccessfully.activeSelf);
        Assert.Contains(3, Holder);
    }

    [Fact]
    public void TryByAdSpendsDailyTryAndLendsGun()
    {
        Load("GunSelection");
        Pick("Minigun");
        // The loan lands one step after the click: tries go from 3 to 2 and Gun5 becomes current
        // as a trial. Slot 4 joins the holder after 2 s.
        Engine.Click(Shop.btnTry);
        Assert.Equal(0, Pref("Gun5"));
        Engine.Step();
        Assert.Equal("2", Shop.remianTimes.text);
        Assert.Equal((1, 1, 5, 1), (Pref("TryCount"), Pref("Gun5"), Pref("CurentGun"), Pref("IsHaveTry")));
        Engine.Run(2);
        Assert.Contains(4, Holder);
    }

    [Fact]
    public void DailyTriesResetOnFirstRunAndRefreshStartsCooldown()
    {
        // A first run sets 3 tries and a reset date of tomorrow. One refresh leaves 2 and starts a
        // cooldown of about five minutes, read as 04:59 or 05:00 depending on timing.
        Load("GunSelection");
        var rm = RefreshMgr.Instance;
        Assert.Equal(3, rm.GetLeftRefreshTimes());
        Assert.Equal(DateTime.Now.Date.AddDays(1), DateTime.Parse(PlayerPrefs.GetString("resetTimes")).Date);
        Assert.True(rm.RefreshTimes());
        Assert.Equal(2, rm.GetLeftRefreshTimes());
        Assert.False(rm.IsRefreshOver());
        Assert.Contains(rm.GetCDTime(), new[] { "04:59", "05:00" });
    }

    [Fact]
    public void NextShowsInterstitialOnAndroidAndLoadsGamePlay()
    {
        Assert.True(GunShopAdShown(false));
        // The loading dialog shows at once, and GamePlay follows one step later.
        Assert.True(Shop.LoadingDailog.gameObject.activeSelf);
        Engine.Step();
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void BackLoadsMainSelection()
    {
        Load("GunSelection");
        Engine.Click(Find("BtnBack"));
        Assert.True(Shop.LoadingDailog.gameObject.activeSelf);
        Engine.Step();
        Assert.Equal("MainSelection", Scene);
    }

    [Fact]
    public void NextShowsNoInterstitialOnceAdsAreRemoved()
    {
        Assert.False(GunShopAdShown(true));
    }

    [Fact]
    public void EachGunShowsAndChargesFiveHundredTimesItsSlot()
    {
        Load("GunSelection");
        string[] guns = { "M16", "SMG", "AR15", "Minigun", "RPG" };
        for (int slot = 1; slot <= 5; slot++)
        {
            // Cash equal to the price buys down to exactly 0; for example, slot 3 costs 1500 and
            // sets Gun4.
            PlayerPrefs.SetInt("CashReward", 500 * slot);
            Pick(guns[slot - 1]);
            Assert.Equal("$ " + 500 * slot, Shop.car_rates.text);
            Engine.Click(Shop.btnBuy);
            Assert.Equal((0, 1), (Cash, Pref("Gun" + (slot + 1))));
        }
    }

    [Fact]
    public void TooLittleCashShowsUnablePanelTwoSecondsAndOwnedGunBuysNothing()
    {
        // 999 is one short of the SMG's 1000, so the refusal panel shows for 2 s. The owned M16
        // then buys nothing.
        PlayerPrefs.SetInt("CashReward", 999);
        PlayerPrefs.SetInt("Gun2", 1);
        Load("GunSelection");
        Pick("SMG");
        Engine.Click(Shop.btnBuy);
        Assert.Equal((999, 0), (Cash, Pref("Gun3")));
        Assert.True(Shop.unAableToPurchase.activeSelf);
        Engine.Run(1.9f);
        Assert.True(Shop.unAableToPurchase.activeSelf);
        Engine.Run(0.1f);
        Assert.False(Shop.unAableToPurchase.activeSelf);
        Pick("M16");
        Shop.btn_buy(); // its buy button is hidden once owned
        Assert.Equal(999, Cash);
        Assert.False(Shop.purchasesccessfully.activeSelf || Shop.unAableToPurchase.activeSelf);
    }

    [Fact]
    public void NoTryWhileTrialRunsOrWithNoTriesLeft()
    {
        Load("GunSelection");
        Pick("RPG");
        // A TryCount of 1 means a trial is running, so the try is refused and tries stay at 3.
        // With no tries left, a try is refused as well.
        PlayerPrefs.SetInt("TryCount", 1);
        Engine.Click(Shop.btnTry);
        Engine.Step();
        Assert.Equal((0, 3), (Pref("Gun6"), RefreshMgr.Instance.GetLeftRefreshTimes()));
        PlayerPrefs.SetInt("TryCount", 0);
        PlayerPrefs.SetInt("leftTimes", 0);
        Engine.Click(Shop.btnTry);
        Engine.Step();
        Assert.Equal((0, 0), (Pref("Gun6"), Pref("TryCount")));
    }

    [Fact]
    public void TriesResetWhenResetDatePassesAndRefreshAtZeroChangesNothing()
    {
        // Before the reset date, a refresh at zero fails and sets no cooldown. Once the date has
        // passed, loading restores 3 tries.
        PlayerPrefs.SetInt("isReset", 1);
        PlayerPrefs.SetString("resetTimes", DateTime.Now.AddDays(1).ToString());
        PlayerPrefs.SetInt("leftTimes", 0);
        Load("GunSelection");
        Assert.False(RefreshMgr.Instance.RefreshTimes());
        Assert.Equal(0, RefreshMgr.Instance.GetLeftRefreshTimes());
        Assert.False(PlayerPrefs.HasKey("nextRefreshTime"));
        Assert.True(RefreshMgr.Instance.IsRefreshOver());
        PlayerPrefs.SetString("resetTimes", DateTime.Now.AddDays(-1).ToString());
        Load("GunSelection");
        Assert.Equal(3, RefreshMgr.Instance.GetLeftRefreshTimes());
    }
}
