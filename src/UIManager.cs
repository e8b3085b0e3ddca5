/*
 * Drives the gameplay HUD: the saved cash display, the pause, win and lose panels, the incoming
 * mission call, and scene loads. Cash lives in PlayerPrefs under CashReward, so kill rewards and
 * level rewards are written at once and ShowCash re-reads the total. RequestForCall shows the
 * phone and schedules CallNotAttended after 8 seconds. AttendCall runs PlayCallAnim, which plays
 * each voice clip with its subtitle and ends in DropCall, which starts the level through
 * GameManager. GameOverUI, run as a coroutine, shows the result and records progress; it and
 * OnRestart also revoke a trial gun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    [Header("poilce man spirite")]
    [SerializeField]
    public GameObject officerPicChange;
    /// <summary>
    /// Chosen in Start by CarSelection.Counter: 0 uses pic1 and 1 uses pic2. Any other value leaves
    /// the sprite set in the scene.
    /// </summary>
    public Sprite pic1;
    public Sprite pic2;

    [Header("Screens")]

    [SerializeField]
    public GameObject pauseScreen;


    public GameObject loadingScreen;
    public GameObject gameWinScreen;
    public GameObject gameLoseScreen;
    public GameObject MissionCalText;

    public GameObject resetGameDataDialog;

    public GameObject damageSprite;

    public GameObject[] disableBtn;
    public GameObject mobilePhoneBtn;
    public GameObject shootingControlsBtn;
    public GameObject landingInstructionPanel;
    public GameObject landingText;

    /// <summary>
    /// Shows the saved CashReward total, not inGameCashCount.
    /// </summary>
    public Text cashTextBox;

    [Header(" Music List")]
    [SerializeField]
    public GameObject GamePlay_Bg;
    public GameObject GamePlay_Bg1;
    public GameObject GamePlay_Bg2;
    public AudioClip clickSound;
    public AudioSource[] stopAudiosList;
    private AudioSource audioSource;
    /// <summary>
    /// Replaced in PlayCallAnim by the current level's voice-over clips, so values set in the
    /// Inspector are overwritten before use.
    /// </summary>
    public AudioClip[] callingAudioClips;

    [Header("iconss")]
    [SerializeField]
    public GameObject[] iconsHide;

    [Header("Instrution Related")]
    [SerializeField]
    public Text cashRewardTxt;
    public GameObject subtitle;

    [Header("Private veriables")]
    [SerializeField]
    private bool resultStatus;
    private AsyncOperation AsyncScene = null;
    /// <summary>
    /// True from AttendCall until DropCall. CallNotAttended returns early while it is set, so the
    /// 8-second timer does not hide an answered call.
    /// </summary>
    public bool callInProgress;

    [HideInInspector]
    public AudioSource myAudio;
    /// <summary>
    /// Cash from kills in this session only. The saved total grows by the same amounts at the same
    /// time.
    /// </summary>
    public int inGameCashCount;

    private void Awake()
    {
        // Each new instance overwrites the static reference, so it points to the most recently
        // awoken one.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

        ShowCash();

        if (CarSelection.Counter == 0)
        {
            officerPicChange.GetComponent<Image>().sprite = pic1;
        }

        if (CarSelection.Counter == 1)
        {
            officerPicChange.GetComponent<Image>().sprite = pic2;
        }
    }

    /// <summary>
    /// Answer from the reset dialog that GameOverUI shows after level 9 is won. True sets the three
    /// progress keys to 0 and reloads GamePlay; false only closes the dialog. Cash and gun keys are
    /// left as they are.
    /// </summary>
    public void AfterGameDecision(bool reset)
    {
        if (reset)
        {

            PlayerPrefs.SetInt("LevelsDone", 0);
            PlayerPrefs.SetInt("GameCompleted", 0);
            PlayerPrefs.SetInt("CurrentLevel", 0);
            PlayerPrefs.Save();

            StartCoroutine(Loading("GamePlay"));
            resetGameDataDialog.SetActive(false);

        }
        else
        {
            resetGameDataDialog.SetActive(false);
        }
    }

    void ShowCash()
    {
        // GetInt returns 0 when CashReward has never been written, so a first run shows 0.
        cashTextBox.text = PlayerPrefs.GetInt("CashReward").ToString();
    }

    /// <summary>
    /// Writes the saved total immediately, so GameOverUI later adds only the level reward on top.
    /// AddCivilianKillCashPickup does the same work.
    /// </summary>
    public void AddCivilianKillCash(int cashAmt)
    {
        inGameCashCount += cashAmt;
        PlayerPrefs.SetInt("CashReward", (PlayerPrefs.GetInt("CashReward") + cashAmt));
        ShowCash();
    }

    public void AddCivilianKillCashPickup(int cashAmt)
    {
        inGameCashCount += cashAmt;
        PlayerPrefs.SetInt("CashReward", (PlayerPrefs.GetInt("CashReward") + cashAmt));
        ShowCash();
    }

    public void OnPause()
    {

        CytarenSdk.Instance.ShowInterstitial();
        myAudio.PlayOneShot(clickSound);
        GameManager.instance.gamePaused = true;
        // Every AudioSource is muted, then only the gameplay background music is unmuted, so it
        // keeps playing under the pause screen.
        AudioSource[] audios = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in audios)
        {
            audio.mute = true;
        }
        GamePlay_Bg.SetActive(true);
        GamePlay_Bg.GetComponent<AudioSource>().mute = false;      
        Time.timeScale = 0f;
        pauseScreen.SetActive(true);
        // The second interstitial is requested only on Android or iOS, and only while that stored
        // flag is 0.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("real.gangster.crime_rds") == 0)
            {
                ObveRia.Instance.ShowInterstitial(2);
            }
        }

    }

    public void OnResume()
    {
        GameManager.instance.gamePaused = true;

        // Unmutes every AudioSource, including ones that were muted before the pause.
        AudioSource[] audios = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in audios)
        {
            audio.mute = false;
        }

        myAudio.PlayOneShot(clickSound);
        GameManager.instance.gamePaused = false;
        Time.timeScale = 1f;
        pauseScreen.SetActive(false);
        gameWinScreen.SetActive(false);

        // With no active level, gameOver is cleared so play can continue. Otherwise it stays as it
        // was.
        if (GameManager.instance.activeLevel == null)
        {
            GameManager.instance.gameOver = false;
        }
    }

    public void GoToMainMenu()
    {
        myAudio.PlayOneShot(clickSound);
        StartCoroutine(Loading("Menu"));
    }



    public void OnRestart()
    {
        CytarenSdk.Instance.ShowInterstitial();
        myAudio.PlayOneShot(clickSound);
        GameManager.instance.gameOver = false;
        // With the try flag at 1, the current gun's Gun key is set to 0 and the try count and flag cleared.
        // Holder entries are compared with CurentGun minus 1, so CurentGun 3 matches entry 2.
        if (PlayerPrefs.GetInt("IsHaveTry", 0) == 1)
        {

            if (PlayerPrefs.HasKey("Gun" + PlayerPrefs.GetInt("CurentGun", 0)))
            {

                // The trial gun is removed from the in-memory DataHolderScript list as well as
                // having its saved Gun key cleared.
                List<int> ownedWeapons = FindObjectOfType<DataHolderScript>().weaonHolder;

                for (int i = 0; i < ownedWeapons.Count; ++i)
                {

                    if (ownedWeapons[i] == PlayerPrefs.GetInt("CurentGun", 0) - 1)
                    {
                        ownedWeapons.Remove(ownedWeapons[i]);
                    }

                }


            }

            // Runs even when the Gun key was absent, which creates that key with the value 0.
            PlayerPrefs.SetInt("Gun" + PlayerPrefs.GetInt("CurentGun", 0), 0);
            PlayerPrefs.SetInt("TryCount", 0);
            PlayerPrefs.SetInt("IsHaveTry", 0);
        }
        // GamePlay is reloaded whether or not a trial was cleared.
        StartCoroutine(Loading("GamePlay"));
    }

    public void UnlockNextLevel()
    {
        // Both counters rise by 1 only while LevelsDone is below 10. For example, LevelsDone 9
        // becomes 10, and after that further wins change neither counter.
        if (PlayerPrefs.GetInt("LevelsDone") < 10) //LevesDone represents the total number of levels unlocked
        {
            PlayerPrefs.SetInt("LevelsDone", PlayerPrefs.GetInt("LevelsDone") + 1);
            PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1); //Current Level represents the active level
        }
    }

    public IEnumerator GameOverUI(bool status, float timeDelay)
    {
        // gameOver is set before the wait, but results appear only after timeDelay seconds of
        // scaled time. WaitForSeconds does not advance while timeScale is 0.
        AudioSource[] sources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource source in sources)
        {
            source.mute = true;
        }
        GamePlay_Bg.SetActive(true);
        GamePlay_Bg.GetComponent<AudioSource>().mute = false;
        resultStatus = status;


        GameManager.instance.gameOver = true;
        yield return new WaitForSeconds(timeDelay);

        if (resultStatus)
        {
            GameManager.instance.ResetLevelData(true);
            

            // levelNum 9 is treated as the final level. Instead of the win screen it shows the
            // reset dialog, cancels the pending call timers and GameManager's invokes, and hides
            // the phone.
            if (GameManager.instance.levelNum == 9)
            {


                PlayerPrefs.SetInt("GameCompleted", 1);
                resetGameDataDialog.SetActive(true);
                mobilePhoneBtn.GetComponent<AudioSource>().enabled = false;
                CancelInvoke("CallNotAttended");
                CancelInvoke("RecheckForTheMission");
                GameManager.instance.StopInvoke();
                mobilePhoneBtn.SetActive(false);
            }
            else
            {
                
                gameWinScreen.SetActive(true);
                CytarenSdk.Instance.ShowInterstitial();
            }
            // Runs on every win, after the screen has been chosen.
            UnlockNextLevel();
            // The kills' cash is already saved, so only the level reward is added.
            int TotalCashReward = GameManager.instance.levelStatsRef.cashReward;

            PlayerPrefs.SetInt("CashReward", (PlayerPrefs.GetInt("CashReward") + TotalCashReward));

            // The message shows only the level reward, not the kills' cash earned this session.
            cashRewardTxt.text = "YOU HAVE EARNED " + GameManager.instance.levelStatsRef.cashReward + " CASH REWARD";

            ShowCash();
            // Both outcomes are sent as a Start progression event, with the result written into
            // the event name.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Mission " + GameManager.instance.GALevel + " Completed");

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (PlayerPrefs.GetInt("real.gangster.crime_rds") == 0)
                {

                    Debug.Log("ADAD");
                }
            }


        }
        else
        {

            CytarenSdk.Instance.ShowInterstitial();
            gameLoseScreen.SetActive(true);
            // On a loss the player object is deactivated before the level data is reset.
            GameManager.instance.activePlayer.SetActive(false);
            GameManager.instance.ResetLevelData(false);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Mission " + GameManager.instance.GALevel + " Failed");

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (PlayerPrefs.GetInt("real.gangster.crime_rds") == 0)
                {
                    Debug.Log("ADAD");
                }
            }
        }

        // After both a win and a loss, a trial gun is revoked.
        if (PlayerPrefs.GetInt("IsHaveTry", 0) != 1)
            yield break;
        // Same revocation as in OnRestart, reached only when IsHaveTry is 1 and only after the
        // result screen is shown.
        if (PlayerPrefs.HasKey("Gun" + PlayerPrefs.GetInt("CurentGun", 0)))
        {

            List<int> ownedWeapons = FindObjectOfType<DataHolderScript>().weaonHolder;

            for (int i = 0; i < ownedWeapons.Count; ++i)
            {

                if (ownedWeapons[i] == PlayerPrefs.GetInt("CurentGun", 0) - 1)
                {
                    ownedWeapons.Remove(ownedWeapons[i]);
                }

            }


        }

        // Clearing TryCount and IsHaveTry here means a later OnRestart finds the flag at 0 and
        // skips this work.
        PlayerPrefs.SetInt("Gun" + PlayerPrefs.GetInt("CurentGun", 0), 0);
        PlayerPrefs.SetInt("TryCount", 0);
        PlayerPrefs.SetInt("IsHaveTry", 0);
    }

    public void NextLevel()
    {
        myAudio.PlayOneShot(clickSound);
        // CurrentLevel was already raised in UnlockNextLevel when the level was won.
        StartCoroutine(Loading("GamePlay"));
        // The player is placed at a fixed spawn position and rotation while the new scene loads
        // asynchronously.
        GameManager.instance.activePlayer.transform.position = new Vector3(816.8f, 28.846f, 1122.2f);
        GameManager.instance.activePlayer.transform.rotation = Quaternion.Euler(0, -189.901f, 0);
    }

    public void EnableDamageSprite()
    {
        damageSprite.SetActive(true);
        // Each hit schedules its own disableSprite, so the earliest pending call hides the overlay
        // 0.2 seconds after the first of several hits.
        Invoke("disableSprite", 0.2f);
    }

    void disableSprite()
    {
        damageSprite.SetActive(false);
    }

    //Calling functions starts from here//

    public void RequestForCall()
    {
        // Shows the ringing phone and gives the player 8 seconds to answer before CallNotAttended
        // hides it.
        mobilePhoneBtn.SetActive(true);
        mobilePhoneBtn.GetComponent<AudioSource>().enabled = true;
        Invoke("CallNotAttended", 8f);
    }
    // call will drop automatically
    void CallNotAttended()
    {
        // An answered call is skipped here; DropCall restores the controls instead.
        if (callInProgress)
        {
            return;
        }
        mobilePhoneBtn.SetActive(false);

        EnableDisableBtnsDuringCall(true);
        // Shooting controls come back only for a PlayerController in shoot mode.
        if (GameManager.instance.activePlayer.GetComponent<PlayerController>() != null)
        {
            if (GameManager.instance.activePlayer.GetComponent<PlayerController>().shootModeStatus)
            {
                shootingControlsBtn.SetActive(true);
            }
        }
    }


    public void EnableDisableBtnsDuringCall(bool status)
    {
    }

    public void AttendCall()
    {
        // Set first, so the pending CallNotAttended returns early once the call is answered.
        callInProgress = true;
        GameManager.instance.uiManRef.landingInstructionPanel.SetActive(false);

        GameManager.instance.ActivateBGSFX(1);

        if (GameManager.instance.activePlayer.GetComponent<PlayerController>() != null)
        {
            // Layer 3 of the Animator is given full weight for the call pose; DropCall sets it
            // back to 0.
            GameManager.instance.activePlayer.GetComponent<Animator>().SetLayerWeight(3, 1f);
            GameManager.instance.activePlayer.GetComponent<Animator>().SetBool("AttendCall", true);
        }

        // The CurrentLevel key picks which level's voice-over PlayCallAnim loads.
        int levelNum = PlayerPrefs.GetInt("CurrentLevel");

        mobilePhoneBtn.GetComponent<AudioSource>().enabled = false;
        StartCoroutine(PlayCallAnim(levelNum));

    }

    /// <summary>
    /// Loads the level data first, because the clips, subtitles and portraits are all read from
    /// levelStatsRef after that call.
    /// </summary>
    private IEnumerator PlayCallAnim(int levelNum)
    {
        GameManager.instance.SetLevelData(levelNum);
        callingAudioClips = GameManager.instance.levelStatsRef.voiceOver;

        if (GameManager.instance.activePlayer.GetComponent<PlayerController>() != null)
        {

            if (GameManager.instance.activePlayer.GetComponent<PlayerController>().shootModeStatus)
            {
                shootingControlsBtn.SetActive(false);
            }
            GameManager.instance.activePlayer.GetComponent<PlayerController>().mobilePhone.SetActive(true);


        }

        mobilePhoneBtn.SetActive(false);

        // After a 2-second delay the main canvas is hidden and only the subtitle panel stays
        // visible.
        yield return new WaitForSeconds(2f);
        subtitle.gameObject.SetActive(true);
        GameManager.instance.mainCanvas.GetComponent<Canvas>().enabled = false;

        // Clip i is paired with subtitles[i] and OfficerPics[i], so both arrays need at least as
        // many entries as there are clips. Only portraits 0 and 1 are switched off at each step.
        for (int i = 0; i < callingAudioClips.Length; i++)
        {
            myAudio.PlayOneShot(callingAudioClips[i]);
            subtitle.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = string.Empty;
            subtitle.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = GameManager.instance.levelStatsRef.subtitles[i].ToString();
            GameManager.instance.levelStatsRef.OfficerPics[0].SetActive(false);
            GameManager.instance.levelStatsRef.OfficerPics[1].SetActive(false);
            GameManager.instance.levelStatsRef.OfficerPics[i].SetActive(true);
            // PlayOneShot returns at once, so this wait for the clip's length keeps the clips from
            // overlapping.
            yield return new WaitForSeconds(callingAudioClips[i].length);
        }

        subtitle.gameObject.SetActive(false);
        GameManager.instance.mainCanvas.GetComponent<Canvas>().enabled = true;

        // DropCall runs only after the last clip, and it is DropCall that starts the level.
        DropCall();
    }

    public void DropCall()
    {

        // Cleared first so that a later CallNotAttended would run normally.
        callInProgress = false;
        if (GameManager.instance.activePlayer.GetComponent<PlayerController>() != null)
        {

            GameManager.instance.activePlayer.GetComponent<Animator>().SetBool("AttendCall", false);
            GameManager.instance.activePlayer.GetComponent<Animator>().SetLayerWeight(3, 0f);
            if (GameManager.instance.activePlayer.GetComponent<PlayerController>().shootModeStatus)
            {
                shootingControlsBtn.SetActive(true);
            }

            GameManager.instance.activePlayer.GetComponent<PlayerController>().mobilePhone.SetActive(false);
        }
       
        EnableDisableBtnsDuringCall(true);

        GameManager.instance.ActivateBGSFX(0);
        // Background volume is set to 0.6 after BGSFX 0 is switched on.
        GamePlay_Bg.GetComponent<AudioSource>().volume = 0.6f;

        // The level starts only once the call has ended, whether reached through PlayCallAnim or
        // by a direct call to DropCall.
        GameManager.instance.StartLevel();
        foreach (GameObject icon in iconsHide)
        {
            if (icon.GetComponent<MapMarker>() != null)
            {
                icon.GetComponent<MapMarker>().isActive = false;
            }
        }

    }
  
    private IEnumerator Loading(string SceneToLoad)
    {
        // Reset to 1 because pausing sets it to 0. The scene then loads and becomes active as soon
        // as it is ready.
        Time.timeScale = 1;
         loadingScreen.SetActive(true);
         AsyncScene = SceneManager.LoadSceneAsync(SceneToLoad);
         yield return AsyncScene;
    }
}
