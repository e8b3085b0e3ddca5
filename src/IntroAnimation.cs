/*
 * Plays a timed intro cutscene by switching camera and scene GameObjects on and off in two chained
 * coroutines. At the end it turns on the gameplay objects that it kept off during the cutscene:
 * the AI controller, main camera, game manager and game UI. Start picks the path from PlayerPrefs:
 * entering from the store skips the cutscene outright, otherwise the cutscene plays. Skip, the
 * store path and the end of the cutscene all apply the same gameplay enabling, and Skip also halts
 * the running sequence.
 */
using System.Collections;
using UnityEngine;

public class IntroAnimation : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; with several instances, the last one to wake holds it.
    /// </summary>
    public static IntroAnimation instance;

    [Header("Intro Text")]
    [SerializeField]
    public GameObject Text1, Text2, Text3, Text4;

    [Header("Defult Off")]
    [SerializeField]
    public GameObject Aicontroller, CanvasForConversation, CanvasForStartInstruction, Canvas, MainCamera, GameManager1;


    [Header("Shoot Camera Control")]
    [SerializeField]
    public GameObject ShootData, WalkDataInShoot, TerifiedDataInShoot, isWalkPoliceManCam, isShootCam, isTerifiedCam;

    [Header("Coming Camera Control")]
    [SerializeField]
    public GameObject ComingData;

    [Header("Drive Camera Control")]
    [SerializeField]
    public GameObject DriveData, isCarBackCam, isCarCamingCam;

    [Header("Walk Camera Control")]
    [SerializeField]
    public GameObject walkData, isWalkCamera;

    [Header("Talk Camera Control")]
    [SerializeField]
    public GameObject TalkData, isTalkCamera;

    [Header("Tyre")]
    [SerializeField]
    public GameObject tyre1, tyre2, tyre3, tyre4;


    [Header("UI Related")]
    [SerializeField]
    public GameObject btnSkip, introCanvas, wholeData;

    void Awake()
    {

        instance = this;
    }
    private void Start()
    {

        // A stored 1 bypasses the cutscene; any other value, including the default 0 for a key
        // never set, plays it.
        if (PlayerPrefs.GetInt("EnterFromStore") == 1)
        {
            wholeData.SetActive(false);
            Aicontroller.SetActive(true);
            CanvasForStartInstruction.SetActive(true);
            Canvas.GetComponent<Canvas>().enabled = true;
            Canvas.GetComponent<GameUI>().enabled = true;
            MainCamera.SetActive(true);
            GameManager1.SetActive(true);
            introCanvas.SetActive(false);
        }
        else
        {
            Aicontroller.SetActive(false);
            CanvasForConversation.SetActive(false);
            CanvasForStartInstruction.SetActive(false);
            Canvas.GetComponent<Canvas>().enabled = false;
            Canvas.GetComponent<GameUI>().enabled = false;
            MainCamera.SetActive(false);
            GameManager1.SetActive(false);

            // Checked before the flag is written below, so the first run shows no skip button and
            // every later run does.
            if (PlayerPrefs.GetInt("IntroAnimation") == 1)
            {
                btnSkip.SetActive(true);
            }
            if(PlayerPrefs.GetInt("IntroAnimation") == 0)
            {
                PlayerPrefs.SetInt("IntroAnimation", 1);
            }

            // Only this coroutine is started here, and it starts the driving one at its end. The
            // steps therefore run in order: 12 seconds of shooting shots, then 26 seconds of
            // driving, walking and talking.
            StartCoroutine(ShootingCameraControl());
        }
    }

    IEnumerator ShootingCameraControl()
    {
        // Four 3-second steps: walk cam, then shoot cam with text 1, then terrified cam, then the
        // arrival data with text 2.
        isWalkPoliceManCam.SetActive(true);
        yield return new WaitForSeconds(3f);
        Text1.SetActive(true);

        isWalkPoliceManCam.SetActive(false);
        isShootCam.SetActive(true);
        WalkDataInShoot.SetActive(false);
        TerifiedDataInShoot.SetActive(true);

        yield return new WaitForSeconds(3f);
        isShootCam.SetActive(false);
        isTerifiedCam.SetActive(true);

        yield return new WaitForSeconds(3f);
        Text1.SetActive(false);
        Text2.SetActive(true);

        isTerifiedCam.SetActive(false);
        ShootData.SetActive(false);
        ComingData.SetActive(true);

        yield return new WaitForSeconds(3f);
        ComingData.SetActive(false);
        // Started from inside this coroutine on the same behaviour, so StopAllCoroutines in Skip
        // stops it too.
        StartCoroutine(CarDrivingCamerasControl());
    }
    IEnumerator CarDrivingCamerasControl()
    {
        DriveData.SetActive(true);
        isCarBackCam.SetActive(true);
        yield return new WaitForSeconds(6f);
        isCarBackCam.SetActive(false);
        isCarCamingCam.SetActive(true);
        yield return new WaitForSeconds(4f);

        // Ten seconds into the drive the rotators on all four tyres are disabled, one second
        // before the switch to the walk shot.
        tyre1.GetComponent<HeliCopterRotator>().enabled = false;
        tyre2.GetComponent<HeliCopterRotator>().enabled = false;
        tyre3.GetComponent<HeliCopterRotator>().enabled = false;
        tyre4.GetComponent<HeliCopterRotator>().enabled = false;

        yield return new WaitForSeconds(1f);
        Text2.SetActive(false);
        Text3.SetActive(true);
        walkData.SetActive(true);

        isCarCamingCam.SetActive(false);
        isWalkCamera.SetActive(true);

        yield return new WaitForSeconds(7f);
        Text3.SetActive(false);
        Text4.SetActive(true);
        walkData.SetActive(false);
        isWalkCamera.SetActive(false);
        TalkData.SetActive(true);
        isTalkCamera.SetActive(true);

        yield return new WaitForSeconds(8f);
        TalkData.SetActive(false);

        Text4.SetActive(false);
        isTalkCamera.SetActive(false);
        DriveData.SetActive(false);

        // Same activation as Skip and the store path, except wholeData stays active here while
        // they deactivate it.
        Aicontroller.SetActive(true);
        CanvasForStartInstruction.SetActive(true);
        Canvas.GetComponent<Canvas>().enabled = true;
        Canvas.GetComponent<GameUI>().enabled = true;
        MainCamera.SetActive(true);
        GameManager1.SetActive(true);
        introCanvas.SetActive(false);

    }

    public void Skip()
    {
        // Stops whichever sequence coroutine is running, so no later step re-enables cutscene
        // objects after the switch to gameplay.
        StopAllCoroutines();

        wholeData.SetActive(false);
        Aicontroller.SetActive(true);
        CanvasForStartInstruction.SetActive(true);
        Canvas.GetComponent<Canvas>().enabled = true;
        Canvas.GetComponent<GameUI>().enabled = true;
        MainCamera.SetActive(true);
        GameManager1.SetActive(true);
        introCanvas.SetActive(false);
    }
}
