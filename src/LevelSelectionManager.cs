/*
 * Drives the chapter selection screen. On start it unlocks buttons up to the saved progress.
 * Choosing a chapter or going back plays a click, stores the chosen level where needed, and loads
 * a scene asynchronously behind a loading dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionManager : MonoBehaviour {

    AsyncOperation ScenetoLoad;
    public Transform LoadingDialog;
    public AudioClip[] _audioClip;
    AudioSource[] _audioSource;


    int unlockedlevel;

    public Button[] levelbtns;
	private void Awake()
    {
        ScenetoLoad = null;
    }
    // Use this for initialization
    void Start () {

        // GetInt returns 0 when the key is absent, so a fresh save still opens the first button.
        unlockedlevel = PlayerPrefs.GetInt("LevelsDone");
        // The loop is inclusive: chapters 1 to LevelsDone + 1 open, as many as there are buttons.
        for(int i =0; i <= unlockedlevel && i < levelbtns.Length; i++)
        {
            levelbtns[i].GetComponent<Button>().enabled = true;
            // Hiding the button's first child goes together with enabling it; buttons past the
            // saved progress keep that child visible.
            levelbtns[i].transform.GetChild(0).gameObject.SetActive(false);

        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void PlayClip(int Clipno)
    {
        AudioClip clip = _audioClip[Clipno];
        // Clipno must be a valid index into _audioClip; both navigation methods use clip 0.
        GetComponent<AudioSource>().PlayOneShot(clip);
    }

    public void SelectChapter(int chapterNum)
    {
        PlayClip(0);
        // Buttons pass 1-based chapter numbers but the level is stored 0-based, so chapter 3 saves
        // CurrentLevel 2.
        PlayerPrefs.SetInt("CurrentLevel", chapterNum - 1);

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
            }
        }
       
        StartCoroutine(Loading("GamePlay"));
    }
   public void GoBack()
    {
        PlayClip(0);
        StartCoroutine(Loading("MainSelection"));

    }
    IEnumerator Loading(string loadLevel)
    {
        LoadingDialog.gameObject.SetActive(true);
        AsyncOperation ScenetoLoad = SceneManager.LoadSceneAsync(loadLevel);

        yield return ScenetoLoad;
    }
}
