/*
 * Runs the mission flow of the open-world scene through one static instance: it picks the player
 * vehicle, switches the active mission under mainLevels, plays each mission's objective objects as
 * timed cutscene steps, and tracks player health, enemy kills and police-car kills. SetLevelData
 * must run before StartLevel, because StartLevel, the counters and the mission coroutines all
 * index into levelObjectives and activeLevel, which come from the chosen LevelStats. Kill counters
 * and scripted triggers start the per-mission coroutines. Most of these hide CamersScript and the
 * HUD canvas, toggle objective objects on a timer, restore both, and can finish through
 * uiManRef.GameOverUI. PlayerPrefs carry the EnterFromStore, JetPackPick1 and GameCompleted flags
 * across scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{
    #region This Code Is For Testing
    [Header("试玩关卡数值")]
    public int TEST_LEVEL;
    #endregion
    public GameObject revivePanel;
    /// <summary>
    /// Set in Awake, so other scripts reach this component through GameManager.instance; if a scene
    /// held two GameManagers, the last one to wake would own it.
    /// </summary>
    public static GameManager instance = null;

    [Header("Enemy Waypoints")]
    [SerializeField]
    public Transform enemyWayPointsLevel1;

    [Header("Cameras")]
    [SerializeField]
    public GameObject CamersScript;

    [Header("Canvas Related")]
    [SerializeField]
    public Canvas mainCanvas;
    public Slider healthSlider;

    [Header("Other Referance")]
    [SerializeField]
    public UIManager uiManRef;
    public GameUI gameUiController;
    public MapCanvasController miniMapCanvas;

    [Header("player")]
    [SerializeField]
    public Transform mainPlayers;

    [Header("Mission")]
    [SerializeField]
    public Transform mainLevels;

    [Header("Helicopter Related")]
    [SerializeField]
    public GameObject btnHeli;
    public GameObject fadeOutScreen;
    /// <summary>
    /// Turned on while a helicopter is being flown and off again after landing.
    /// </summary>
    public GameObject[] heliLandingIndication;

    [Header("Instruction")]
    [SerializeField]
    public Text objTextBox;
    /// <summary>
    /// Replaced from the selected level's LevelStats in SetLevelData.
    /// </summary>
    public string[] objInstructions;

    [Header("HelicopterInPoint")]
    [SerializeField]
    public GameObject heliInPoint1;
    public GameObject heliInPoint2;

    [Header("Live Gun Store")]
    [SerializeField]
    public GameObject door1; public GameObject door2;

    [Header("Jet Pack")]
    [SerializeField]
    public GameObject jetPack1;public GameObject jetPack2;
    public GameObject btnJetPack;

    [Header("Run Time Intiliazation")]
    [SerializeField]
    public int GALevel;
    /// <summary>
    /// Zero-based index of the active child of mainLevels; the counters and cutscene branches also
    /// select their behaviour from it.
    /// </summary>
    public int levelNum;

    public GameObject activeLevel, activePlayer;
    [HideInInspector]
    public GameObject activeObjective;
    public LevelStats levelStatsRef;

    /// <summary>
    /// Taken from LevelStats, and this class uses fixed indices per mission, so each mission's
    /// array must reach its highest index used here; for example, the levelNum 8 jail sequence
    /// touches index 11, so it needs at least 12 objectives.
    /// </summary>
    public GameObject[] levelObjectives, levelEnemies;

    [Header("Run Time Veriables")]
    [SerializeField]
    public bool gameOver;
    /// <summary>
    /// Raised by StartLevel and consumed by PickDropObjectChecker, so a mission's first objective
    /// is enabled once per start.
    /// </summary>
    public bool updateOnce;
    public bool gamePaused;

    public static bool isRestart;
    /// <summary>
    /// Once true, both damage methods ignore further damage; Die and lethal water damage set it,
    /// and nothing in this class clears it.
    /// </summary>
    private bool dead;
    /// <summary>
    /// Per-mission tallies zeroed in StartLevel; PickBarefcase also zeroes enemyCount.
    /// </summary>
    private int enemyCount, policeCarCount;

    public bool robraryTemp;
    public GameObject policeCarLevel3;

    /// <summary>
    /// Helicopter trigger stored by helicopterBtnOn and used later by heli(); detectedHeliLand is
    /// stored by heliLand.
    /// </summary>
    GameObject detectedHeli;
    GameObject detectedHeliLand;

    public float playerHealth = 100f; 
    /// <summary>
    /// Put back to -1 by ResetLevelData.
    /// </summary>
    public int objCount = -1; 

    [Header("Here Is Private Veriables")]
    [SerializeField]
    private bool ignoreOnce = true;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // EnterFromStore is 1 when the scene loads after GunShopInPoint: the landing text and
        // instruction panel stay hidden and the HUD canvas starts on. Otherwise the landing text
        // shows and the canvas stays off until FirstInstuctionPanelOff enables it.
        if (PlayerPrefs.GetInt("EnterFromStore") == 1)
        {
            instance.uiManRef.landingText.SetActive(false);
            mainCanvas.GetComponent<Canvas>().enabled = true;
            instance.uiManRef.landingInstructionPanel.SetActive(false);
        }
        else
        {
            instance.uiManRef.landingText.SetActive(true);
            mainCanvas.GetComponent<Canvas>().enabled = false;
        }

        // The branches above go through the inspector-assigned uiManRef; from here on the field
        // points to the UIManager on this same GameObject.
        uiManRef = GetComponent<UIManager>();
        CamersScript.GetComponent<Camera>().enabled = true;
        mainCanvas.targetDisplay = 0;

       
        // A jet pack picked up in an earlier session hides both world jet packs and shows the jet
        // pack button from the start.
        if(PlayerPrefs.GetInt("JetPackPick1") == 1)
        {
            btnJetPack.SetActive(true); jetPack1.SetActive(false);jetPack2.SetActive(false);
        }
            
        // SetPlayer is invoked by name 0.2 s later, so renaming it breaks this call without a
        // compile error. SetPlayer also clears EnterFromStore, which is why the flag is read above
        // before that happens.
        Invoke("SetPlayer", 0.2f);
        // While GameCompleted is 0, the mission check repeats every 30 s, first running 30 s in.
        // Once the flag is set, the reset dialog shows instead and no periodic check runs.
        if (PlayerPrefs.GetInt("GameCompleted") == 0)
        {
            InvokeRepeating("RecheckForTheMission", 30f, 30f);
        }
        else
        {
            DialogAfterCompleteMission();
        }

        revivePanel.SetActive(false);
    }

    public void StopInvoke()
    {
        // Stops the repeating check started in Start; nameof keeps the string tied to the method's
        // name.
        CancelInvoke(nameof(RecheckForTheMission));
    }

    void RecheckForTheMission()
    {
        // A player with no active level means no mission is running, since ResetLevelData nulls
        // activeLevel, so the UI is asked to prompt for a call.
        if (activePlayer != null && activeLevel == null)
        {
            uiManRef.RequestForCall();
        }
    }

    public void ActivateBGSFX(int bgNum)
    {
        // bgNum 0 turns on one of three background objects, cycling with levelNum: 0, 3, 6 and 9
        // use GamePlay_Bg, 1, 4 and 7 use GamePlay_Bg1, and 2, 5 and 8 use GamePlay_Bg2; levelNum
        // 10 or more turns none on. bgNum 1 turns all three off, and any other value does nothing.
        if (bgNum == 0)
        {
            if (levelNum == 0)
            {
                uiManRef.GamePlay_Bg.SetActive(true);
            }
            else if (levelNum == 1)
            {
                uiManRef.GamePlay_Bg1.SetActive(true);
            }
            else if (levelNum == 2)
            {
                uiManRef.GamePlay_Bg2.SetActive(true);
            }
            else if (levelNum == 3)
            {
                uiManRef.GamePlay_Bg.SetActive(true);
            }
            else if (levelNum == 4)
            {
                uiManRef.GamePlay_Bg1.SetActive(true);
            }
            else if (levelNum == 5)
            {
                uiManRef.GamePlay_Bg2.SetActive(true);
            }
            else if (levelNum == 6)
            {
                uiManRef.GamePlay_Bg.SetActive(true);
            }
            else if (levelNum == 7)
            {
                uiManRef.GamePlay_Bg1.SetActive(true);
            }
            else if (levelNum == 8)
            {
                uiManRef.GamePlay_Bg2.SetActive(true);
            }
            else if (levelNum == 9)
            {
                uiManRef.GamePlay_Bg.SetActive(true);
            }
        }
        else if (bgNum == 1)
        {
            uiManRef.GamePlay_Bg.SetActive(false);
            uiManRef.GamePlay_Bg1.SetActive(false);
            uiManRef.GamePlay_Bg2.SetActive(false);
        }
    }

    private void DialogAfterCompleteMission()
    {
        uiManRef.resetGameDataDialog.SetActive(true);
    }

    public void SetLevelData(int enableLevelNum)
    {
        // Also the child index into mainLevels, so it must stay below that child count for
        // GetChild to succeed; 2 selects the third child.
        levelNum = enableLevelNum;
        activeLevel = mainLevels.GetChild(levelNum).gameObject;
        levelStatsRef = activeLevel.GetComponent<LevelStats>();
        levelObjectives = levelStatsRef.mainObjectives;
        levelEnemies = levelStatsRef.Enemies;
        objInstructions = levelStatsRef.objectiveInstructions;
    }

    public void ResetLevelData(bool resetLevel)
    {
        // Passing false forgets the mission but leaves its level object active. Only activeLevel,
        // objCount and levelObjectives are cleared; levelEnemies, objInstructions and
        // levelStatsRef keep the last mission's values.
        if (resetLevel)
        {
            activeLevel.SetActive(false);
        }

        activeLevel = null;
        objCount = -1;
        levelObjectives = null;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            instance.ReducePlayerHealth(120f, false);
        }
    }

    public void StartLevel()
    {
        // updateOnce is raised just before PickDropObjectChecker, so that call enables the first
        // objective exactly once per start.
        activeLevel.SetActive(true); updateOnce = true;        
        PickDropObjectChecker();
        enemyCount = 0;policeCarCount = 0;
       
        // Missions 3 to 7 open with a camera-off intro instead of a first objective. The
        // coroutines are started by string, so their method names must match these strings.
        if(levelNum == 3)
        {
            StartCoroutine("Level3CamOff");
        }
        if (levelNum == 4)
        {
            StartCoroutine("Level4CamOff");
        }
        if (levelNum == 5)
        {

            StartCoroutine("Level5CamOff");
        }
        if (levelNum == 6)
        {

            StartCoroutine("Level6CamOff");
        }
        if (levelNum == 7)
        {

            StartCoroutine("Level7CamOff");
        }

        ActivateBGSFX(0);

        heliInPoint1.SetActive(false);heliInPoint2.SetActive(false);

        robraryTemp = false;
        // robraryTemp is cleared for every mission, and only levelNum 2 enables the police car.
        if(levelNum == 2)
        {
            policeCarLevel3.SetActive(true);
        }

        // For example, levelNum 0 reports "Mission 1 Started".
        GALevel = levelNum + 1;
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Mission " + GALevel + " Started");
    }

    /// <summary>
    /// Hides the main camera object and the HUD for 5 s, then hides objective 3 and restores both.
    /// The Level4 to Level7 variants do the same with objective 0, after 8 s or 10 s.
    /// </summary>
    IEnumerator Level3CamOff()
    {       
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;      
        yield return new WaitForSeconds(5f);
        levelObjectives[3].SetActive(false);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }

    IEnumerator Level4CamOff()
    {
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        yield return new WaitForSeconds(8f);
        levelObjectives[0].SetActive(false);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }

    IEnumerator Level5CamOff()
    {
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        yield return new WaitForSeconds(10f);
        levelObjectives[0].SetActive(false);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }

    IEnumerator Level6CamOff()
    {
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        yield return new WaitForSeconds(10f);
        levelObjectives[0].SetActive(false);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }

    IEnumerator Level7CamOff()
    {
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        yield return new WaitForSeconds(10f);
        levelObjectives[0].SetActive(false);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }

    public void FirstInstuctionPanelOff()
    {
        // Ends the landing intro: plays the click, shows the HUD canvas, turns on GamePlay_Bg
        // whatever the level, and shows MissionCalText, which the coroutine removes after 5 s.
        instance.uiManRef.landingInstructionPanel.SetActive(false);
        instance.uiManRef.myAudio.PlayOneShot(instance.uiManRef.clickSound);
        mainCanvas.GetComponent<Canvas>().enabled = true;
        uiManRef.GamePlay_Bg.SetActive(true);
        uiManRef.MissionCalText.SetActive(true);
        StartCoroutine("MissionCalTextOff");
    }

    IEnumerator MissionCalTextOff()
    {
        yield return new WaitForSeconds(5f);
        uiManRef.MissionCalText.GetComponent<Animator>().SetBool("MissionCalTextOffBool", true);
        uiManRef.MissionCalText.SetActive(false);
    }

    public void SetPlayer()
    {
        // CarSelection.Counter 0 or 1 picks the first or second child of mainPlayers. Any other
        // value leaves activePlayer as it was, and it then must already be non-null for the lines
        // below.
        if(CarSelection.Counter == 0)
        {
            activePlayer = mainPlayers.GetChild(0).gameObject;
        }
        if (CarSelection.Counter == 1)
        {
            activePlayer = mainPlayers.GetChild(1).gameObject;
        }

        activePlayer.SetActive(true);
        // Camera target and rigidbody both come from the chosen player, and the minimap follows
        // the same transform.
        CamersScript.GetComponent<PlayerCamera>().target = activePlayer.transform;
        CamersScript.GetComponent<PlayerCamera>().controller = activePlayer.GetComponent<Rigidbody>();
        gameUiController.panels.playerControl.SetActive(true);
        miniMapCanvas.playerTransform = activePlayer.transform;

        // A return from the gun shop puts the player at a fixed spot and heading, then clears the
        // flag so later loads keep the scene's own placement.
        if (PlayerPrefs.GetInt("EnterFromStore") == 1)
        {
            activePlayer.transform.position = new Vector3(756.4f, 28.846f, 1230.8f);
            activePlayer.transform.rotation = Quaternion.Euler(0, -88.43f, 0);
            PlayerPrefs.SetInt("EnterFromStore", 0);
        }

    }
         
    /// <summary>
    /// Only stores the trigger; heli() acts on the stored value later, so this must be called first
    /// with the current helicopter.
    /// </summary>
    public void helicopterBtnOn(GameObject tempHeli)
    {
        detectedHeli = tempHeli;
    }
    
    public void heli()
    {
        // The fade screen covers the swap: the coroutine switches control after 1.5 s and removes
        // the fade 1.6 s after that, 3.1 s in all. heliLand uses the same timing.
        fadeOutScreen.SetActive(true);
        btnHeli.SetActive(false);
        StartCoroutine("HeliCoptorControlOn", detectedHeli);
    }

    public void heliLand(GameObject tempHeliLand)
    {
        fadeOutScreen.SetActive(true);
        detectedHeliLand = tempHeliLand;
        StartCoroutine("HeliLandFadeOut", detectedHeliLand);
    }

    IEnumerator HeliCoptorControlOn(GameObject heliTrigger)
    {
        yield return new WaitForSeconds(1.5f);
        
        // Leaves PlayerCamera aimed at the player before the player is hidden. HeliLandFadeOut
        // re-enables PlayerCamera without setting a target, so the camera resumes on the player.
        CamersScript.GetComponent<PlayerCamera>().target = activePlayer.transform;
        activePlayer.SetActive(false);
        gameUiController.panels.heliControl.SetActive(true);
        // GetComponentInParent checks the trigger itself and then its ancestors, so the trigger
        // must sit on or under the helicopter root that holds these components.
        heliTrigger.GetComponentInParent<Rigidbody>().isKinematic = false;
        heliTrigger.GetComponentInParent<HeliController>().enabled = true;
        heliTrigger.GetComponentInParent<AudioSource>().enabled = true;
        heliTrigger.GetComponentInParent<HeliCopterRotator>().enabled = true;
        miniMapCanvas.playerTransform = heliTrigger.transform;

        CamersScript.GetComponent<PlayerCamera>().enabled = false;
        CamersScript.GetComponent<CameraSmoothFollow>().target = heliTrigger.transform.GetChild(0);
        CamersScript.GetComponent<CameraSmoothFollow>().enabled = true;

        // Only helicopters carrying a FireChecker get the shooting button and have every Gun under
        // the trigger's parent enabled.
        if (heliTrigger.GetComponentInParent<FireChecker>() != null)
        {
            GameControl.manager.heliShootingBtn.SetActive(true);
            Transform t = heliTrigger.transform.parent;

            Gun[] guns = t.GetComponentsInChildren<Gun>();
            foreach (Gun gun in guns)
            {
                gun.enabled = true;
            }
        }

        Vector3 tempPos = heliTrigger.transform.position;
        // The helicopter root is lifted to 10 units above the trigger's position when control is
        // taken; a trigger at y 28 puts the root at y 38.
        heliTrigger.transform.parent.position = new Vector3(tempPos.x, tempPos.y + 10, tempPos.z);
        foreach (GameObject indication in heliLandingIndication)
        {
            indication.SetActive(true);
        }

        yield return new WaitForSeconds(1.6f);
        fadeOutScreen.SetActive(false);
    }

    IEnumerator HeliLandFadeOut(GameObject heliTrigger)
    {
        yield return new WaitForSeconds(1.5f);
     
        // The player reappears where it was hidden when boarding, since its position is not
        // changed here. The helicopter's components are then switched off in reverse of
        // HeliCoptorControlOn.
        activePlayer.SetActive(true);
        miniMapCanvas.playerTransform = activePlayer.transform;
        heliTrigger.GetComponentInParent<Rigidbody>().isKinematic = true;
        gameUiController.panels.heliControl.SetActive(false);
        heliTrigger.GetComponentInParent<HeliController>().enabled = false;
        heliTrigger.GetComponentInParent<AudioSource>().enabled = false;
        heliTrigger.GetComponentInParent<HeliCopterRotator>().enabled = false;

        CamersScript.GetComponent<PlayerCamera>().enabled = true;
        CamersScript.GetComponent<CameraSmoothFollow>().enabled = false;

        if (heliTrigger.GetComponentInParent<FireChecker>() != null)
        {
            GameControl.manager.heliShootingBtn.SetActive(false);
            Transform t = heliTrigger.transform.parent;
           
            Gun[] guns = t.GetComponentsInChildren<Gun>();
            foreach (Gun gun in guns)
            {
                gun.enabled = false;
            }
        }

        foreach (GameObject indication in heliLandingIndication)
        {
            indication.SetActive(false);
        }

        yield return new WaitForSeconds(1.6f);
        fadeOutScreen.SetActive(false);
    }

    /// <summary>
    /// Damage is ignored once dead is set. Health is not clamped and can go below zero; reaching
    /// zero only opens the revive panel, and the game keeps running until Die or FullHealth is
    /// called. For example, 100 minus 120 gives -20 and shows the panel.
    /// </summary>
    public void ReducePlayerHealth(float damage,bool isMeleeAttack)
    {
        
            if(!dead)
            {
            playerHealth -= damage;
            healthSlider.value = playerHealth;
            uiManRef.EnableDamageSprite();

                if (playerHealth <= 0f)
                {
                    revivePanel.SetActive(true);
                }
            }   
        
    }
    public void Revive()
    {
        // FullHealth is handed to CytarenSdk.PlayVideo as a delegate.
        CytarenSdk.PlayVideo(FullHealth);
    }
    public void FullHealth()
    {
        // Subtracting (playerHealth - 100) sets health to exactly 100 from any value: at -20 the
        // damage is -120, and -20 minus -120 gives 100. Going through ReducePlayerHealth also
        // updates the slider and shows the damage sprite, and it does nothing if dead is already
        // set.
        ReducePlayerHealth(playerHealth - 100,false);
        revivePanel.SetActive(false);
    }

    public void Die()
    {
        // Stops all further damage, zeroes health, plays the Death trigger, disables
        // PlayerController and starts the game-over UI with false, the flag every death path in
        // this class passes.
        dead = true;
        playerHealth = 0f; 
        activePlayer.GetComponent<Animator>().SetTrigger("Death");
        activePlayer.GetComponent<PlayerController>().enabled = false;
        StartCoroutine(uiManRef.GameOverUI(false, 1));

        instance.gameOver = true;
        revivePanel.SetActive(false);
    }

    public void ReducePlayerHealthForWater(float damage, bool isMeleeAttack)
    {

        // Unlike ReducePlayerHealth, lethal damage here clamps health to 0 and starts the
        // game-over UI directly with 0.2, with no revive panel.
        if (!dead)
        {
            playerHealth -= damage;
            healthSlider.value = playerHealth;

            if (playerHealth <= 0f)
            {
                dead = true;
                playerHealth = 0f;

                StartCoroutine(uiManRef.GameOverUI(false, 0.2f));              
                instance.gameOver = true;
            }
        }

    }

    /// <summary>
    /// One kill counter serves several missions, and each branch also checks levelNum. The equality
    /// tests (levelNum 0 at 4, levelNum 9 at 4) fire once. The &gt;= tests fire again on every
    /// later kill, so showBarefcase, KeyPickCamOn and killTheBoss repeat on each extra kill. At
    /// levelNum 9, the fourth kill runs both killTheBoss and IAmBoss.
    /// </summary>
    public void killingGangstarCount()
    {
        enemyCount++;

        if (enemyCount == 4 && levelNum == 0)
        {
            print(levelNum);
            print(enemyCount);
            StartCoroutine(Level0Complete());
        }

        if (enemyCount >= 3 && levelNum == 1)
        {
            showBarefcase();
        }

        if (enemyCount >= 3 && levelNum == 2)
        {
            StartCoroutine(PoliceVanOut());
        }

        // At levelNum 5, completion needs both counters; DestoryMiltraybaseCamp checks them
        // together.
        if (enemyCount >= 5 && levelNum == 5)
        {
            DestoryMiltraybaseCamp();
        }

        if (enemyCount >= 4 && levelNum == 8)
        {
            KeyPickCamOn();
        }

        if (enemyCount >= 3 && levelNum == 9)
        {
            killTheBoss();
        }
        if (enemyCount == 4 && levelNum == 9)
        {
            StartCoroutine(IAmBoss());
        }
    }
    public void killingGangstarCount2()
    {
        // Shares enemyCount with killingGangstarCount, and PickBarefcase zeroes it. After the
        // pickup, once the count is back at 2 or more, each call here starts Level1Complete.
        enemyCount++;

        if (enemyCount >= 2 && levelNum == 1)
        {
            StartCoroutine(Level1Complete());
        }
    }

    public void DestoryPoliceCarCount()
    {
        // The police-car tests use exact counts except at levelNum 5, so each of those steps fires
        // once. At levelNum 3 the third car enables objectives 0 to 2, and the sixth wins the
        // mission.
        policeCarCount++;

        if(policeCarCount == 3 && levelNum == 3)
        {
            levelObjectives[0].SetActive(true); levelObjectives[1].SetActive(true); levelObjectives[2].SetActive(true);
        }
        if( policeCarCount == 6 && levelNum == 3)
        {
            StartCoroutine(uiManRef.GameOverUI(true, 2));
        }

        if(policeCarCount == 5 && levelNum == 4)
        {
            StartCoroutine(uiManRef.GameOverUI(true, 2));
        }

        if(policeCarCount >= 14 && levelNum == 5)
        {
            DestoryMiltraybaseCamp();
        }

        if(policeCarCount == 4 && levelNum == 6)
        {
            StartCoroutine(uiManRef.GameOverUI(true, 2));
        }

        if(policeCarCount == 4 && levelNum == 7)
        {
            StartCoroutine(uiManRef.GameOverUI(true, 2));
        }
    }

    public void PickDropObjectChecker()
    {
        // Consumes the flag first, so repeat calls do nothing until StartLevel raises it again.
        // Only levelNum 0, 1, 2, 8 and 9 get objective 0 here; levels 3 to 7 are left to their
        // intro coroutines.
        if(updateOnce)
        {
            updateOnce = false;
            
            if(levelNum == 0)
            {
                levelObjectives[0].SetActive(true);
            }
            if (levelNum == 1)
            {
                levelObjectives[0].SetActive(true);
            }
            if (levelNum == 2)
            {
                levelObjectives[0].SetActive(true);
            }

            if (levelNum == 8)
            {
                levelObjectives[0].SetActive(true);
            }
            if (levelNum == 9)
            {
                levelObjectives[0].SetActive(true);
            }
        }
    }

    //Level 1 ******************************************Level 1 ******************************************Level 1 ******************************************
    public void BankIn()
    {
        // Fades out, moves the player into the bank, then runs a timed sequence through objectives
        // 1, 6, 8 and 4 with the main camera and HUD hidden, about 14.5 s in all.
        StartCoroutine(BankBuilding());
    }
    IEnumerator BankBuilding()
    {
        fadeOutScreen.SetActive(true);
        yield return new WaitForSeconds(1f);
        levelObjectives[2].SetActive(true);
        levelObjectives[3].SetActive(false);
        activePlayer.transform.position = new Vector3(1044.8f, 29.46f, 1391.99f);
        activePlayer.transform.rotation = Quaternion.Euler(0f, 49.466f, 0);

         yield return new WaitForSeconds(1.5f);
        fadeOutScreen.SetActive(false);
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        levelObjectives[1].SetActive(true);
        levelObjectives[6].SetActive(true);
        yield return new WaitForSeconds(7f);
        levelObjectives[6].SetActive(false);
        levelObjectives[8].SetActive(true);
        yield return new WaitForSeconds(5f);
        levelObjectives[8].SetActive(false);
        levelObjectives[4].SetActive(true);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }
    public void PickBarefcase()
    {
        // Zeroes enemyCount so the kills that finish the mission through killingGangstarCount2 are
        // counted from nothing.
        levelObjectives[5].SetActive(true);
        robraryTemp = true;
        enemyCount = 0;
    }
    public void showBarefcase()
    {
        levelObjectives[7].SetActive(true);
    }
    /// <summary>
    /// Reverses the bank entry (objective 2 off, 3 back on, 1 off), sends the player to the return
    /// pose shared by several mission endings, and reports the win via GameOverUI(true, 1).
    /// </summary>
    IEnumerator Level1Complete()
    {
        yield return new WaitForSeconds(0.5f);
        fadeOutScreen.SetActive(true);
        yield return new WaitForSeconds(1f);
        levelObjectives[2].SetActive(false);
        levelObjectives[3].SetActive(true);
        levelObjectives[1].SetActive(false);
        activePlayer.transform.position = new Vector3(602.1899f, 28.846f, 1169.689f);
        activePlayer.transform.rotation = Quaternion.Euler(0f, 44.169f, 0);
        fadeOutScreen.SetActive(false);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
        StartCoroutine(uiManRef.GameOverUI(true, 1));
    }

    //Level 0 ******************************************Level 0 ******************************************Level 0 ******************************************
    public void Level0GangFightCall()
    {
        // The coroutine below steps through objectives 1 to 5 over about 11 s with the camera and
        // HUD hidden.
        StartCoroutine(Level0GangFight());
    }
    IEnumerator Level0GangFight()//Level 0
    {
        yield return new WaitForSeconds(1f);
        levelObjectives[1].SetActive(true);//Find The Way back Even Comp Killled
        levelObjectives[2].SetActive(true);//Follow the Blue Arrow
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        yield return new WaitForSeconds(3f);
        levelObjectives[2].SetActive(false);//Follow the Blue Arrow
        levelObjectives[3].SetActive(true);//DropCar
        yield return new WaitForSeconds(3.5f);
        levelObjectives[3].SetActive(false);//DropCar    
         levelObjectives[4].SetActive(true);//Pickup The bike   
        yield return new WaitForSeconds(3.5f);
        levelObjectives[4].SetActive(false);//Pickup The bike
        levelObjectives[5].SetActive(true);//Kill The Gangster
        levelObjectives[1].SetActive(false);//Find The Way back Even Comp Killled
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }
    /// <summary>
    /// Started on the fourth kill at levelNum 0. After 15 s with the camera hidden, it moves the
    /// player to the shared return pose and reports the mission won.
    /// </summary>
    IEnumerator Level0Complete()
    {
        yield return new WaitForSeconds(1f);
        levelObjectives[6].SetActive(true);//MarkedMan Died
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        yield return new WaitForSeconds(7f);
        levelObjectives[6].SetActive(false);//MarkedMan Died
        levelObjectives[7].SetActive(true);//Call Neemak
        yield return new WaitForSeconds(7f);
        levelObjectives[7].SetActive(false);//Call Neemak
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
        activePlayer.transform.position = new Vector3(602.1899f, 28.846f, 1169.689f);
        activePlayer.transform.rotation = Quaternion.Euler(0f, 44.169f, 0);
        StartCoroutine(uiManRef.GameOverUI(true, 1));
    }

    //Level 2 ******************************************Level 2 ******************************************Level 2 ******************************************
    public void PoliceVanIn()
    {
        StartCoroutine(PoliceVanInWorking());
    }
    /// <summary>
    /// Enables objective 2 and shows objectives 6 and 7 for 7 s with the camera and HUD hidden;
    /// objective 2 stays on afterwards.
    /// </summary>
    IEnumerator PoliceVanInWorking()
    {
        yield return new WaitForSeconds(2f);
        levelObjectives[2].SetActive(true);
        levelObjectives[7].SetActive(true);
        levelObjectives[6].SetActive(true);
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        yield return new WaitForSeconds(7f);
        levelObjectives[6].SetActive(false);
        levelObjectives[7].SetActive(false);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }
    /// <summary>
    /// Started by killingGangstarCount on each kill once levelNum 2 has three or more kills.
    /// </summary>
    IEnumerator PoliceVanOut()
    {
        yield return new WaitForSeconds(1f);
        levelObjectives[1].SetActive(true);
    }

    public void Level2Complete()
    {
        StartCoroutine(Level2CompleteWork());
    }
    /// <summary>
    /// After 2 s the player goes to the shared return pose and the mission is reported won.
    /// </summary>
    IEnumerator Level2CompleteWork()
    {
        yield return new WaitForSeconds(2f);
        activePlayer.transform.position = new Vector3(602.1899f, 28.846f, 1169.689f);
        activePlayer.transform.rotation = Quaternion.Euler(0f, 44.169f, 0);
        StartCoroutine(uiManRef.GameOverUI(true, 1));
    }

    void DestoryMiltraybaseCamp()
    {       
        // Completion at levelNum 5 needs at least 12 police cars and 5 enemies, and both counters
        // call here. With 14 cars first, the fifth kill completes it. With 5 kills first, it waits
        // for the fourteenth car, because the car path only calls here from 14.
        if (policeCarCount >= 12 && enemyCount >= 5)
        {
            StartCoroutine(uiManRef.GameOverUI(true, 2));
        }
    }
    //Level 9 ******************************************Level 9 ******************************************Level 9 ******************************************
    public void Level9JailBroke()
    {
        StartCoroutine(Level9JailStory());
    }
    /// <summary>
    /// Behind a fade, swaps objective 11 for 10, moves the player into the jail, and shows
    /// objectives 2 and 3 for 3 s with the camera hidden before revealing objective 1.
    /// jailDoorPointCamOff later swaps 10 and 11 back.
    /// </summary>
    IEnumerator Level9JailStory()
    {
        yield return new WaitForSeconds(0.5f);
        fadeOutScreen.SetActive(true);
        yield return new WaitForSeconds(2f);
        levelObjectives[10].SetActive(true);
        levelObjectives[11].SetActive(false);
        fadeOutScreen.SetActive(false);
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        activePlayer.transform.position = new Vector3(1329.59f, 28.858f, 1458.085f);
        activePlayer.transform.rotation = Quaternion.Euler(0f, -92.354f, 0);
        levelObjectives[2].SetActive(true);
        levelObjectives[3].SetActive(true);
        yield return new WaitForSeconds(3f);
        levelObjectives[3].SetActive(false);
        levelObjectives[1].SetActive(true);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }
    /// <summary>
    /// Called by killingGangstarCount at four or more kills on levelNum 8; objective 4 stays on
    /// after the 3 s camera-off shot ends.
    /// </summary>
    public void KeyPickCamOn()
    {
        levelObjectives[4].SetActive(true);
        levelObjectives[5].SetActive(true);
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        StartCoroutine(keyPickCamOff());
    }
    IEnumerator keyPickCamOff()
    {
        yield return new WaitForSeconds(3f);
        levelObjectives[5].SetActive(false);

        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
    }
    /// <summary>
    /// Enables the Animator on objective 8 and shows objective 6 with the view hidden. The
    /// follow-up sets MemberRunFromJail on objective 2, restores the view behind a fade, moves the
    /// player out, and reports the mission won about 5 s after this call.
    /// </summary>
    public void jailDoorPointCamOn()
    {
        levelObjectives[6].SetActive(true);
        levelObjectives[8].GetComponent<Animator>().enabled = true;

        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        StartCoroutine(jailDoorPointCamOff());
    }
    IEnumerator jailDoorPointCamOff()
    {
        yield return new WaitForSeconds(2f);
        levelObjectives[6].SetActive(false);
        levelObjectives[2].GetComponent<Animator>().SetBool("MemberRunFromJail", true);
        levelObjectives[9].SetActive(true);
        yield return new WaitForSeconds(2f);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
        fadeOutScreen.SetActive(true);
        levelObjectives[10].SetActive(false);
        levelObjectives[11].SetActive(true);
        activePlayer.transform.position = new Vector3(1335.3f, 28.846f, 1445.2f);
        activePlayer.transform.rotation = Quaternion.Euler(0f, 44.169f, 0);
        yield return new WaitForSeconds(1f);
        levelObjectives[2].SetActive(false);
        levelObjectives[9].SetActive(false);
        fadeOutScreen.SetActive(false);
        StartCoroutine(uiManRef.GameOverUI(true, 1));
    }
  
    //Level 10 ******************************************Level 10 ******************************************Level 10 ******************************************

    public void Level10PickBoos()
    {
        StartCoroutine(PickBoss());
    }
    /// <summary>
    /// Sets BossWalk on objective 1, then replaces objectives 1 and 2 with 3, 4 and 7. Finally it
    /// swaps 4 for 6 as the camera and HUD return, 6 s after the call.
    /// </summary>
    IEnumerator PickBoss()
    {
        yield return new WaitForSeconds(1f);
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        levelObjectives[2].SetActive(true);
        levelObjectives[1].GetComponent<Animator>().SetBool("BossWalk",true);
        yield return new WaitForSeconds(3f);
        levelObjectives[2].SetActive(false);
        levelObjectives[1].SetActive(false);
        levelObjectives[3].SetActive(true);
        levelObjectives[4].SetActive(true);
        levelObjectives[7].SetActive(true);
        yield return new WaitForSeconds(2f);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
        levelObjectives[4].SetActive(false);
        levelObjectives[6].SetActive(true);

    }
    public void Level10DropBoos()
    {
        StartCoroutine(DropBoss());
    }
    IEnumerator DropBoss()
    {
        yield return new WaitForSeconds(1f);
        levelObjectives[5].SetActive(true);
    }
    /// <summary>
    /// Called on every kill from the third upward at levelNum 9.
    /// </summary>
    public void killTheBoss()
    {
        levelObjectives[8].SetActive(true);
    }
    /// <summary>
    /// Runs after the fourth kill at levelNum 9: shows objective 9 for 3 s with the camera hidden,
    /// returns the player to the shared pose, and reports the mission won.
    /// </summary>
    IEnumerator IAmBoss()
    {
        yield return new WaitForSeconds(1f);
        CamersScript.SetActive(false);
        mainCanvas.GetComponent<Canvas>().enabled = false;
        levelObjectives[9].SetActive(true);
        yield return new WaitForSeconds(3f);
        CamersScript.SetActive(true);
        mainCanvas.GetComponent<Canvas>().enabled = true;
        activePlayer.transform.position = new Vector3(602.1899f, 28.846f, 1169.689f);
        activePlayer.transform.rotation = Quaternion.Euler(0f, 44.169f, 0);
        StartCoroutine(uiManRef.GameOverUI(true, 2));
    }


    //StoreLevelPP ******************************************StoreLevelPP ******************************************StoreLevelPP ******************************************
    public void GunShop()
    {
        StartCoroutine(GoInShop());
    }
    public void GunShopOut()
    {
        StartCoroutine(GoInShop1());
    }
    /// <summary>
    /// GoInShop and GoInShop1 set DoorOpen and DoorOpen1 on both door animators to opposite values,
    /// 0.1 s after the call.
    /// </summary>
    IEnumerator GoInShop()
    {
        yield return new WaitForSeconds(0.1f);
        door1.GetComponent<Animator>().SetBool("DoorOpen", false); door2.GetComponent<Animator>().SetBool("DoorOpen", false);
        door1.GetComponent<Animator>().SetBool("DoorOpen1", true); door2.GetComponent<Animator>().SetBool("DoorOpen1", true);
    }
    IEnumerator GoInShop1()
    {
        yield return new WaitForSeconds(0.1f);
        door1.GetComponent<Animator>().SetBool("DoorOpen", true); door2.GetComponent<Animator>().SetBool("DoorOpen", true);
        door1.GetComponent<Animator>().SetBool("DoorOpen1", false); door2.GetComponent<Animator>().SetBool("DoorOpen1", false);
    }
    public void GunShopInPoint()
    {
        StartCoroutine(Show2DGunShop());
        // Set before the scene change, so the next Start and SetPlayer treat the load as a return
        // from the shop; GunSelection loads 0.5 s later.
        PlayerPrefs.SetInt("EnterFromStore", 1);
    }
    IEnumerator Show2DGunShop()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("GunSelection");
    }

    public void jetPackPick()
    {
        // Runs once across sessions: removes the MapMarker from the second child of each jet pack,
        // hides both, and saves the pickup. btnJetPack is not shown here; Start shows it on the
        // next load when the flag is 1.
        if (PlayerPrefs.GetInt("JetPackPick1") == 0)
        {
            Destroy(jetPack1.transform.GetChild(1).gameObject.GetComponent<MapMarker>());
            Destroy(jetPack2.transform.GetChild(1).gameObject.GetComponent<MapMarker>());
            jetPack1.SetActive(false); jetPack2.SetActive(false);
            PlayerPrefs.SetInt("JetPackPick1", 1);
        }
    }
}
