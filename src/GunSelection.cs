/*
 * Runs the gun shop screen. Buttons set GunCounter to a gun index from 0 to 5, and Update redraws
 * the price label and the Buy, Try, Next and lock widgets every frame from that index and its
 * PlayerPrefs key, where index n uses "Gun" plus n+1. Buying spends CashReward, while a try
 * unlocks the gun through the same key plus the IsHaveTry flag, which Start clears on the next
 * visit. After a purchase or try, ShowPurchaseSuccess copies every owned key into
 * DataHolderScript's weaonHolder list as its index. Back and Next load another scene
 * asynchronously, and FixedUpdate feeds the load's progress to the loading bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GunSelection : MonoBehaviour
{
    /// <summary>
    /// Shows the count from RefreshMgr.GetLeftRefreshTimes. Start sets it and btn_Try updates it
    /// after each try.
    /// </summary>
    public Text remianTimes;
    public static GunSelection instance;

    [Space(5)]
    [Header("Buttons")]
    [SerializeField]
    public GameObject btnNext, btnBuy, btnTry, locked, rate_bar;

    [Header("Guns")]
    [SerializeField]
    public GameObject[] Guns;

    [Space(5)]
    [Header("Panels")]
    [SerializeField]
    public GameObject unAableToPurchase, purchasesccessfully, Canvas;

    [Space(5)]
    [Header("selected")]
    [SerializeField]
    public GameObject[] selectedBar;

    [Space(5)]
    [Header("Others")]
    [SerializeField]
    public Text TotalCoins, car_rates;
    public AudioClip clickSound;
    AudioSource myAudio;
    public Transform LoadingDailog;
    public Image LoadingFiller;
    [HideInInspector]
    public AsyncOperation asyncLevelLoad;
    /// <summary>
    /// Index of the gun on display, 0 to 5. The selection methods set it, and Update, btn_Try and
    /// btn_buy act on it. A value outside 0 to 5 matches no branch.
    /// </summary>
    public int GunCounter;
    public int GunInventroryCheck;
    int Total, seeAdd;

    private void Awake()
    {
        CytarenSdk.Instance.ShowInterstitial();
        instance = this;
        // Adds every owned gun, a trial gun included, to weaonHolder before Start runs and clears
        // any trial.
        GunInventorySaved();
    }

    void Start()
    {
        // Restores normal time speed, since timeScale carries over across scene loads.
        Time.timeScale = 1;
        GunCounter = 0;
        GunInventroryCheck = 0;
        selectedBar[0].SetActive(true);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        myAudio = GetComponent<AudioSource>();
        // GunCounter was just set to 0, so this block runs on every Start. It hides every gun
        // except Guns[0], hides Buy and the lock, and shows Next.
        if (GunCounter == 0)
        {
            foreach (var item in Guns)
            {
                item.SetActive(false);
            }
            Guns[0].SetActive(true);
            btnBuy.SetActive(false);
            locked.SetActive(false);
            btnNext.SetActive(true);
        }

        // A trial lasts one session. When IsHaveTry is 1, the gun named by CurentGun loses its key
        // and leaves the holder, and TryCount and IsHaveTry are cleared so another try is allowed. For CurentGun
        // 4, this resets "Gun4" and removes index 3.
        if (PlayerPrefs.GetInt("IsHaveTry", 0) == 1)
        {
            if (PlayerPrefs.HasKey("Gun" + PlayerPrefs.GetInt("CurentGun", 0)))
            {
                // The list is changed in place, so the trial gun leaves the holder's own list
                // rather than a copy.
                List<int> ownedWeapons = FindObjectOfType<DataHolderScript>().weaonHolder;
                for (int i = 0; i < ownedWeapons.Count; i++)
                {
                    if (ownedWeapons[i] == PlayerPrefs.GetInt("CurentGun", 0) - 1)
                    {
                        ownedWeapons.Remove(ownedWeapons[i]);
                    }
                }
            }
            // Runs even when the key was absent, so the trial gun's key ends at 0 in both cases.
            PlayerPrefs.SetInt("Gun" + PlayerPrefs.GetInt("CurentGun", 0), 0);
            PlayerPrefs.SetInt("TryCount", 0);
            PlayerPrefs.SetInt("IsHaveTry", 0);
        }

        remianTimes.text = RefreshMgr.Instance.GetLeftRefreshTimes().ToString();
    }

    /// <summary>
    /// Once Loading has set asyncLevelLoad, copies the load's progress (0 to 1) into the loading
    /// bar on each physics step.
    /// </summary>
    private void FixedUpdate()
    {
        try
        {
            if (asyncLevelLoad != null)
            {
                LoadingFiller.GetComponent<Image>().fillAmount = asyncLevelLoad.progress;
            }
        }
        catch (System.NullReferenceException)
        {
            Debug.Log("Async not loaded!");
        }
    }

    /// <summary>
    /// Redraws the shop every frame instead of on events, so the coin count and button states
    /// follow buys and tries at once. Guns[GunCounter] is only switched on here. Hiding the other
    /// guns is left to Start and the selection methods.
    /// </summary>
    void Update()
    {
        Total = PlayerPrefs.GetInt("CashReward");
        TotalCoins.text = Total.ToString();

        // Index 0 is free: only Next and the price bar show, and the label reads Free.
        if (GunCounter == 0)
        {
            Guns[0].SetActive(true);
            btnBuy.SetActive(false);
            locked.SetActive(false);
            btnNext.SetActive(true);
            rate_bar.SetActive(true);
            btnTry.SetActive(false);
            car_rates.text = "Free";
        }

        // An owned gun shows Next and hides Buy, Try, the lock and the price bar. A locked gun
        // shows Buy, Try, the lock and the price. The same pattern repeats for indices 2 to 5,
        // with the price rising by 500 per index, so index n costs 500 times n and checks key Gun
        // n+1.
        if (GunCounter == 1)
        {
            Guns[1].SetActive(true);
            car_rates.text = "$ " + 500.ToString();
            if (PlayerPrefs.GetInt("Gun2") == 1)
            {
                btnBuy.SetActive(false);
                btnNext.SetActive(true);
                locked.SetActive(false);
                rate_bar.SetActive(false);
                btnTry.SetActive(false);
            }
            else
            {
                btnBuy.SetActive(true);
                btnNext.SetActive(false);
                locked.SetActive(true);
                rate_bar.SetActive(true);
                btnTry.SetActive(true);
            }
        }

        // Index 2 checks Gun3 and costs 1000.
        if (GunCounter == 2)
        {
            Guns[2].SetActive(true);
            car_rates.text = "$ " + 1000.ToString();
            if (PlayerPrefs.GetInt("Gun3") == 1)
            {
                btnBuy.SetActive(false);
                btnNext.SetActive(true);
                locked.SetActive(false);
                rate_bar.SetActive(false);
                btnTry.SetActive(false);
            }
            else
            {
                btnBuy.SetActive(true);
                btnNext.SetActive(false);
                locked.SetActive(true);
                rate_bar.SetActive(true);
                btnTry.SetActive(true);
            }
        }

        // Index 3 checks Gun4 and costs 1500.
        if (GunCounter == 3)
        {
            Guns[3].SetActive(true);
            car_rates.text = "$ " + 1500.ToString();
            if (PlayerPrefs.GetInt("Gun4") == 1)
            {
                btnBuy.SetActive(false);
                btnNext.SetActive(true);
                locked.SetActive(false);
                rate_bar.SetActive(false);
                btnTry.SetActive(false);
            }
            else
            {
                btnBuy.SetActive(true);
                btnNext.SetActive(false);
                locked.SetActive(true);
                rate_bar.SetActive(true);
                btnTry.SetActive(true);
            }
        }

        // Index 4 checks Gun5 and costs 2000.
        if (GunCounter == 4)
        {
            Guns[4].SetActive(true);
            car_rates.text = "$ " + 2000.ToString();
            if (PlayerPrefs.GetInt("Gun5") == 1)
            {
                btnBuy.SetActive(false);
                btnNext.SetActive(true);
                locked.SetActive(false);
                rate_bar.SetActive(false);
                btnTry.SetActive(false);
            }
            else
            {
                btnBuy.SetActive(true);
                btnNext.SetActive(false);
                locked.SetActive(true);
                rate_bar.SetActive(true);
                btnTry.SetActive(true);
            }
        }

        // Index 5 checks Gun6 and costs 2500.
        if (GunCounter == 5)
        {
            Guns[5].SetActive(true);
            car_rates.text = "$ " + 2500.ToString();
            if (PlayerPrefs.GetInt("Gun6") == 1)
            {
                btnBuy.SetActive(false);
                btnNext.SetActive(true);
                locked.SetActive(false);
                rate_bar.SetActive(false);
                btnTry.SetActive(false);
            }
            else
            {
                btnBuy.SetActive(true);
                btnNext.SetActive(false);
                locked.SetActive(true);
                rate_bar.SetActive(true);
                btnTry.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hands btn_Try to CytarenSdk.PlayVideo as a callback, so the trial is granted only when that
    /// SDK invokes it.
    /// </summary>
    public void TryByAd()
    {
        CytarenSdk.PlayVideo(btn_Try);
    }

    void btn_Try()
    {
        // Refuses a trial while one is active (TryCount above 0) or when RefreshMgr reports no
        // tries left. For example, with TryCount 0 and 2 tries left, the try goes ahead.
        if (PlayerPrefs.GetInt("TryCount", 0) > 0 || RefreshMgr.Instance.GetLeftRefreshTimes() <= 0)
            return;

        // RefreshMgr is called before the label is re-read, so remianTimes shows the count as it
        // stands after this try.
        RefreshMgr.Instance.RefreshTimes();
        remianTimes.text = RefreshMgr.Instance.GetLeftRefreshTimes().ToString();

        // A trial sets the same Gun key as a purchase, so the shop and the holder treat the gun as
        // owned. IsHaveTry 1 marks it as a trial, so Start and the level's end revoke it.
        PlayerPrefs.SetInt("TryCount", 1);
        PlayerPrefs.SetInt("IsHaveTry", 1);
        myAudio.PlayOneShot(clickSound);

        // CurentGun stores n+1, the number in the key, so Start can rebuild both the key and
        // holder index n. GunCounter 1 stores 2, for Gun2 and index 1.
        if (GunCounter == 1)
        {
            if (PlayerPrefs.GetInt("Gun2") != 1)
            {
                PlayerPrefs.SetInt("Gun2", 1);
                StartCoroutine("ShowPurchaseSuccess");
                PlayerPrefs.SetInt("CurentGun", 2);
            }
        }
        if (GunCounter == 2)
        {
            if (PlayerPrefs.GetInt("Gun3") != 1)
            {
                PlayerPrefs.SetInt("Gun3", 1);
                StartCoroutine("ShowPurchaseSuccess");
                PlayerPrefs.SetInt("CurentGun", 3);
            }
        }
        if (GunCounter == 3)
        {
            if (PlayerPrefs.GetInt("Gun4") != 1)
            {
                PlayerPrefs.SetInt("Gun4", 1);
                StartCoroutine("ShowPurchaseSuccess");
                PlayerPrefs.SetInt("CurentGun", 4);
            }
        }

        if (GunCounter == 4)
        {
            if (PlayerPrefs.GetInt("Gun5") != 1)
            {
                PlayerPrefs.SetInt("Gun5", 1);
                StartCoroutine("ShowPurchaseSuccess");
                PlayerPrefs.SetInt("CurentGun", 5);
            }
        }
        if (GunCounter == 5)
        {
            if (PlayerPrefs.GetInt("Gun6") != 1)
            {
                PlayerPrefs.SetInt("Gun6", 1);
                StartCoroutine("ShowPurchaseSuccess");
                PlayerPrefs.SetInt("CurentGun", 6);
            }
        }
    }

    /// <summary>
    /// Checks the balance, takes off the price and sets the key in one step. An owned gun only
    /// plays the click. For example, with 1200 CashReward and GunCounter 2, the 1000 price is met,
    /// 200 is saved back and Gun3 becomes 1. With 800, the unable panel shows and nothing is saved.
    /// The holder list is updated later, by ShowPurchaseSuccess.
    /// </summary>
    public void btn_buy()
    {
        myAudio.PlayOneShot(clickSound);
        if (GunCounter == 1)
        {
            if (PlayerPrefs.GetInt("Gun2") != 1)
            {
                var cash = PlayerPrefs.GetInt("CashReward");
                if (PlayerPrefs.GetInt("CashReward") >= 500)
                {
                    cash -= 500;
                    PlayerPrefs.SetInt("CashReward", cash);
                    PlayerPrefs.SetInt("Gun2", 1);
                    StartCoroutine("ShowPurchaseSuccess");
                }
                else
                {
                    StartCoroutine("ShowUnableToPurchase");
                }
            }
        }
        if (GunCounter == 2)
        {
            if (PlayerPrefs.GetInt("Gun3") != 1)
            {
                var cash = PlayerPrefs.GetInt("CashReward");
                if (PlayerPrefs.GetInt("CashReward") >= 1000)
                {
                    cash -= 1000;
                    PlayerPrefs.SetInt("CashReward", cash);
                    PlayerPrefs.SetInt("Gun3", 1);
                    StartCoroutine("ShowPurchaseSuccess");
                }
                else
                {
                    StartCoroutine("ShowUnableToPurchase");
                }
            }
        }
        if (GunCounter == 3)
        {
            if (PlayerPrefs.GetInt("Gun4") != 1)
            {
                var cash = PlayerPrefs.GetInt("CashReward");
                if (PlayerPrefs.GetInt("CashReward") >= 1500)
                {
                    cash -= 1500;
                    PlayerPrefs.SetInt("CashReward", cash);
                    PlayerPrefs.SetInt("Gun4", 1);
                    StartCoroutine("ShowPurchaseSuccess");
                }
                else
                {
                    StartCoroutine("ShowUnableToPurchase");
                }
            }
        }
        if (GunCounter == 4)
        {
            if (PlayerPrefs.GetInt("Gun5") != 1)
            {
                var cash = PlayerPrefs.GetInt("CashReward");
                if (PlayerPrefs.GetInt("CashReward") >= 2000)
                {
                    cash -= 2000;
                    PlayerPrefs.SetInt("CashReward", cash);
                    PlayerPrefs.SetInt("Gun5", 1);
                    StartCoroutine("ShowPurchaseSuccess");
                }
                else
                {
                    StartCoroutine("ShowUnableToPurchase");
                }
            }
        }
        if (GunCounter == 5)
        {
            if (PlayerPrefs.GetInt("Gun6") != 1)
            {
                var cash = PlayerPrefs.GetInt("CashReward");
                if (PlayerPrefs.GetInt("CashReward") >= 2500)
                {
                    cash -= 2500;
                    PlayerPrefs.SetInt("CashReward", cash);
                    PlayerPrefs.SetInt("Gun6", 1);
                    StartCoroutine("ShowPurchaseSuccess");
                }
                else
                {
                    StartCoroutine("ShowUnableToPurchase");
                }
            }
        }
    }

    /// <summary>
    /// Shows the success panel again for two seconds and re-syncs weaonHolder when it closes.
    /// </summary>
    public void buy_panel_disable()
    {
        StartCoroutine("ShowPurchaseSuccess");

    }

    /// <summary>
    /// Shows the unable panel for two seconds of scaled game time, which Start's timeScale of 1
    /// keeps equal to two real seconds.
    /// </summary>
    IEnumerator ShowUnableToPurchase()
    {
        unAableToPurchase.SetActive(true);
        yield return new WaitForSeconds(2f);
        unAableToPurchase.SetActive(false);
    }

    /// <summary>
    /// Coroutines here are started by name as strings, so renaming ShowPurchaseSuccess or
    /// ShowUnableToPurchase breaks those calls without any compile error.
    /// </summary>
    IEnumerator ShowPurchaseSuccess()
    {
        purchasesccessfully.SetActive(true);
        yield return new WaitForSeconds(2f);
        purchasesccessfully.SetActive(false);
        // Runs only after the panel closes, so a gun just bought or tried joins weaonHolder at
        // this point.
        GunInventorySaved();
    }

    public void back()
    {
        myAudio.PlayOneShot(clickSound);
        // Shows the loading dialog before the load starts, so the bar that FixedUpdate fills is
        // visible.
        LoadingDailog.gameObject.SetActive(true);
        StartCoroutine(Loading("MainSelection"));
    }

    public void next()
    {
        myAudio.PlayOneShot(clickSound);
        LoadingDailog.gameObject.SetActive(true);
        StartCoroutine(Loading("GamePlay"));



        // Runs after the scene load has started. It applies on Android and iOS only, and the
        // interstitial shows when the key reads 0, which is also its value when unset.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("real.gangster.crime_rds") == 0)
                ObveRia.Instance.ShowInterstitial(1);
        }

    }

    /// <summary>
    /// Stores the operation in asyncLevelLoad for FixedUpdate, then waits on it. The scene switches
    /// when the load completes.
    /// </summary>
    IEnumerator Loading(string LevelName)
    {
        asyncLevelLoad = SceneManager.LoadSceneAsync(LevelName);
        yield return asyncLevelLoad;
    }

  

    /// <summary>
    /// Each selection button hides all guns and selection bars and sets GunCounter, leaving Update
    /// to show the gun. It then turns on child 1 of the clicked button, so it must be called from a
    /// UI button with at least two children while EventSystem holds it as selected.
    /// </summary>
    public void pistol()
    {
        myAudio.PlayOneShot(clickSound);
        foreach (var item in Guns)
        {
            item.SetActive(false);
        }
        GunCounter = 0;
        foreach (var item in selectedBar)
        {
            item.SetActive(false);
        }
        EventSystem.current.currentSelectedGameObject.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Selects index 1: Update shows Guns[1] and checks Gun2.
    /// </summary>
    public void m16()
    {
        myAudio.PlayOneShot(clickSound);
        foreach (var item in Guns)
        {
            item.SetActive(false);
        }
        GunCounter = 1;
        foreach (var item in selectedBar)
        {
            item.SetActive(false);
        }
        EventSystem.current.currentSelectedGameObject.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Selects index 2: Update shows Guns[2] and checks Gun3.
    /// </summary>
    public void smg()
    {
        myAudio.PlayOneShot(clickSound);
        foreach (var item in Guns)
        {
            item.SetActive(false);
        }
        GunCounter = 2;
        foreach (var item in selectedBar)
        {
            item.SetActive(false);
        }
        EventSystem.current.currentSelectedGameObject.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Selects index 3: Update shows Guns[3] and checks Gun4.
    /// </summary>
    public void ar15()
    {
        myAudio.PlayOneShot(clickSound);
        foreach (var item in Guns)
        {
            item.SetActive(false);
        }
        GunCounter = 3;
        foreach (var item in selectedBar)
        {
            item.SetActive(false);
        }
        EventSystem.current.currentSelectedGameObject.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Selects index 4: Update shows Guns[4] and checks Gun5.
    /// </summary>
    public void minigun()
    {
        myAudio.PlayOneShot(clickSound);
        foreach (var item in Guns)
        {
            item.SetActive(false);
        }
        GunCounter = 4;
        foreach (var item in selectedBar)
        {
            item.SetActive(false);
        }
        EventSystem.current.currentSelectedGameObject.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Selects index 5: Update shows Guns[5] and checks Gun6.
    /// </summary>
    public void rpg()
    {
        myAudio.PlayOneShot(clickSound);
        foreach (var item in Guns)
        {
            item.SetActive(false);
        }
        GunCounter = 5;
        foreach (var item in selectedBar)
        {
            item.SetActive(false);
        }
        EventSystem.current.currentSelectedGameObject.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Maps the owned keys Gun2 to Gun6 to holder indices 1 to 5, and never adds index 0. It only
    /// adds, so a gun whose key went back to 0 stays listed until something removes it. Repeat
    /// calls add nothing new.
    /// </summary>
    public void GunInventorySaved()
    {
        if (PlayerPrefs.GetInt("Gun2") == 1)
        {
            WeaponAdder(1);
        }

        if (PlayerPrefs.GetInt("Gun3") == 1)
        {
            WeaponAdder(2);
        }

        if (PlayerPrefs.GetInt("Gun4") == 1)
        {
            WeaponAdder(3);
        }

        if (PlayerPrefs.GetInt("Gun5") == 1)
        {
            WeaponAdder(4);
        }

        if (PlayerPrefs.GetInt("Gun6") == 1)
        {
            WeaponAdder(5);
        }
    }

    /// <summary>
    /// Adds the index only when it is missing, so this path keeps each index in the list at most
    /// once.
    /// </summary>
    void WeaponAdder(int weaponIndex)
    {
        if (!DataHolderScript.Instance.weaonHolder.Contains(weaponIndex))
            DataHolderScript.Instance.weaonHolder.Add(weaponIndex);
    }

    /// <summary>
    /// List.Remove drops only the first match. The method is public, so other scripts can take a
    /// gun out of the holder by index.
    /// </summary>
    public void WeaponRemover(int weaponIndex)
    {
        if (DataHolderScript.Instance.weaonHolder.Contains(weaponIndex))
            DataHolderScript.Instance.weaonHolder.Remove(weaponIndex);
    }

}
