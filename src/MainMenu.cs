/*
 * Runs the main menu. Start resets the time scale, hides the ad-removal button when a stored flag
 * equals 1, and logs a menu-start analytics event. The play button shows a loading dialog and
 * loads the selection scene asynchronously, and FixedUpdate copies that load's progress into a
 * fill image. The other buttons play the click sound, and Quit also exits. A lazily found static
 * instance gives other scripts access.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class MainMenu : MonoBehaviour
{

	static MainMenu instance;

	private MainMenu()
	{
	}

	public static MainMenu Instance
	{
		get
		{
			// When accessed before Start has assigned instance, this falls back to a scene search,
			// which yields null if no MainMenu exists.
			if (instance == null)
			{
                instance = FindObjectOfType<MainMenu>();
			}
			return instance;
		}
	}
    public AudioClip clickSound;
    AudioSource myAudio;

    public Transform LoadingDailog;
    public Image LoadingFiller;
    
    public GameObject menuPanel;
    public GameObject welcomeReward;
    public GameObject removeAddButton;
    public DailyBonus dailyBonus;
    [HideInInspector]
    public AsyncOperation asyncLevelLoad;



    void Start()
    {
        instance = this;

        // A time scale left at 0 by another scene would otherwise freeze the menu.
        Time.timeScale = 1;
        myAudio = GetComponent<AudioSource>();

        if (PlayerPrefs.GetInt("real.gangster.crime_rds") == 1)
        {
            removeAddButton.SetActive(false);
        }

        if (PlayerPrefs.GetInt("real.gangster.crime_rds") == 0)
        {
        }
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Menu");
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void FixedUpdate()
    {
        try
        {
            // asyncLevelLoad stays null until PlayButton starts Loading, so the bar only moves
            // after that.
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


    public void removeAddButtonDisable()
    {
        removeAddButton.SetActive(false);
    }

    public void PlayButton()
    {
        myAudio.PlayOneShot(clickSound);
        LoadingDailog.gameObject.SetActive(true);
        StartCoroutine(Loading("MainSelection"));
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (PlayerPrefs.GetInt("real.gangster.crime_rds") == 0)
            {
                Debug.Log("showAD");
            }
        }
    }

	public void RemoveAdsButton()
    {
        myAudio.PlayOneShot(clickSound);
    }

    public void MoreGamesButton()
    {
        myAudio.PlayOneShot(clickSound);
    }

    public void RateUsButton()
    {
        myAudio.PlayOneShot(clickSound);
    }

    public void QuitGame()
    {
        myAudio.PlayOneShot(clickSound);
        Application.Quit();
    }

    IEnumerator Loading(string LevelName)
    {
        // Kept in the field rather than a local so FixedUpdate can read its progress.
        asyncLevelLoad = SceneManager.LoadSceneAsync(LevelName);


        yield return asyncLevelLoad;

    }
}
