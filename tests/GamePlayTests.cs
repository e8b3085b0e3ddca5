/*
 * Drives the GamePlay scene frame by frame and checks what the game switches on, writes to
 * PlayerPrefs and reports as analytics events. The Play helpers bring a game either to the point
 * just after the instruction panel or into a running mission by answering the phone call. The
 * tests then kill robots, press keys and click buttons, and run engine time past each timer they
 * check. Timings are asserted from both sides, such as still off at 29.3 s and on by 29.7 s, to
 * pin down when each change happens.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// GamePlay scene set-up shared by the GamePlay and world tests.
static class Play
{
    /// <summary>
    /// These read through the singletons on every access, so after a scene reload they reach the
    /// new instances.
    /// </summary>
    public static GameManager GM => GameManager.instance;
    public static UIManager UI => UIManager.instance;
    public static GameObject Player => GameManager.instance.activePlayer;
    public static Vector3 At(float x, float y, float z) => Scenes.Origin + new Vector3(x, y, z);

    // Inactive objects too.
    public static GameObject Made(string name) => Scenes.Made.Last(g => g && g.name == name);

    /// <summary>
    /// Loads GamePlay with the same two steps as Load and skips the intro. It then lets the 0.2 s
    /// landing delay pass and confirms the instruction panel.
    /// </summary>
    public static void Start()
    {
        SceneManager.LoadScene("GamePlay");
        Engine.Step();
        Engine.Step();
        Made("IntroAnimation").GetComponent<IntroAnimation>().Skip();
        Engine.Run(0.5f);
        Engine.Click(Made("BtnInstructionOK"));
    }

    // The phone rings as GameManager's timer makes it and is answered; the call lasts 4 s.
    public static void Mission(int level)
    {
        // CurrentLevel is zero-based: Mission(3) plays the level whose objects and events say 4.
        PlayerPrefs.SetInt("CurrentLevel", level);
        Start();
        UI.RequestForCall();
        Engine.Click(Made("BtnMobilePhone"));
        // This runs just past the 4 s call, so the level is already on.
        Engine.Run(4.1f);
    }

    /// <summary>
    /// Deals ten damage to each named robot; the tests count every call as one kill.
    /// </summary>
    public static void Kill(params int[] robots)
    {
        foreach (int i in robots)
            Made("Robot" + i).GetComponent<EnemyFireGroundedRobot>().ReduceEnemyHealth(10);
    }

    /// <summary>
    /// Keeps the button down across the run of frames and releases it afterwards.
    /// </summary>
    public static void Hold(string button, float seconds)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        Engine.Run(seconds);
        CrossPlatformInputManager.SetButtonUp(button);
    }
}

public class GamePlayTests : GameTest
{
    /// <summary>
    /// activeSelf reads the object's own flag, not whether its parents are active.
    /// </summary>
    static bool On(string name) => Play.Made(name).activeSelf;

    static int Pref(string key) => PlayerPrefs.GetInt(key);

    [Fact]
    public void IntroTimelineEndsWithGameplayOnAndNoSkipOnFirstPlay()
    {
        // Fresh prefs mean a first play, so BtnSkip stays hidden and the gameplay objects are off.
        Load("GamePlay");
        Assert.False(On("BtnSkip") || On("GameManager") || On("Aicontroller"));
        // The timeline hands over to gameplay between 37.8 s and 38.2 s.
        Engine.Run(37.8f);
        Assert.False(On("GameManager"));
        Engine.Run(0.4f);
        Assert.True(On("GameManager") && On("Aicontroller") && On("CamersScript") && On("StartInstructionCanvas"));
        Assert.False(On("IntroCanvas"));
    }

    [Fact]
    public void SkipShownFromSecondPlayEndsIntroAtOnce()
    {
        // A stored IntroAnimation of 1 marks an earlier play, which brings up BtnSkip.
        PlayerPrefs.SetInt("IntroAnimation", 1);
        Load("GamePlay");
        Engine.Click(Find("BtnSkip"));
        Assert.True(On("GameManager") && On("Aicontroller") && On("CamersScript"));
        Assert.False(On("WholeData") || On("IntroCanvas"));
        // The rest of the timeline must not bring the intro objects back.
        Engine.Run(40);
        Assert.False(On("IntroText1") || On("TalkCamera") || On("IntroCanvas"));
    }

    [Fact]
    public void ComingFromStoreSkipsIntro()
    {
        // Coming from the store skips both the intro and the landing text.
        PlayerPrefs.SetInt("EnterFromStore", 1);
        Load("GamePlay");
        Assert.True(On("GameManager") && On("Aicontroller") && On("CamersScript"));
        Assert.False(On("WholeData") || On("IntroCanvas") || On("LandingText") || On("LandingInstructionPanel"));
    }

    [Fact]
    public void GameStartShowsLandingTextAndChosenPlayerAfterPointTwoSeconds()
    {
        // Counter 1 picks Player1 instead of Player0.
        CarSelection.Counter = 1;
        Load("GamePlay");
        Find<IntroAnimation>("IntroAnimation").Skip();
        Engine.Step();
        Assert.True(On("LandingText"));
        Assert.False(Find<Canvas>("Canvas").enabled || On("Player1"));
        // The chosen player and its controls wait 0.2 s after the landing text appears. The camera
        // and minimap then target that player's transform.
        Engine.Run(0.2f);
        var p = Play.Made("Player1");
        Assert.True(p.activeSelf && On("PlayerControls"));
        Assert.False(On("Player0"));
        Assert.Same(p.transform, Find<PlayerCamera>("CamersScript").target);
        Assert.Same(p.transform, Find<MapCanvasController>("MiniMapCanvas").playerTransform);
    }

    [Fact]
    public void StoreEntryPutsPlayerAtStore()
    {
        PlayerPrefs.SetInt("EnterFromStore", 1);
        Load("GamePlay");
        // After 0.3 s the player stands at the store spot and the flag is back to 0.
        Engine.Run(0.3f);
        Assert.Equal(new Vector3(756.4f, 28.846f, 1230.8f), Play.Player.transform.position);
        Assert.Equal(0, Pref("EnterFromStore"));
    }

    [Fact]
    public void JetPackButtonOncePickedAndResetDialogOnceGameDone()
    {
        // A picked jetpack shows its button and hides both pickups. A completed game shows the
        // reset dialog, and no call rings within 31 s.
        PlayerPrefs.SetInt("JetPackPick1", 1);
        PlayerPrefs.SetInt("GameCompleted", 1);
        Play.Start();
        Assert.True(On("BtnJetPack") && On("ResetDialog"));
        Assert.False(On("JetPack1") || On("JetPack2"));
        Engine.Run(31);
        Assert.False(On("BtnMobilePhone"));
    }

    [Fact]
    public void PhoneRingsEveryThirtySecondsWhileNoMissionRuns()
    {
        Play.Start();
        // The first ring comes between 29.3 s and 29.7 s, with the ringtone source enabled.
        Engine.Run(29.3f);
        Assert.False(On("BtnMobilePhone"));
        Engine.Run(0.4f);
        Assert.True(On("BtnMobilePhone") && Play.Made("BtnMobilePhone").GetComponent<AudioSource>().enabled);
        Engine.Click(Find("BtnMobilePhone"));
        // Once the answered call has started a level, no new ring comes within 31 s.
        Engine.Run(31);
        Assert.NotNull(Play.GM.activeLevel);
        Assert.False(On("BtnMobilePhone"));
    }

    [Fact]
    public void InstructionOkHidesPanelStartsMusicAndShowsMissionTextFiveSeconds()
    {
        Play.Start();
        Assert.False(On("LandingInstructionPanel"));
        Assert.True(On("GamePlayBg") && On("MissionCalText") && Find<Canvas>("Canvas").enabled);
        // The OK click sound is the last clip played.
        Assert.Same(Play.UI.clickSound, Play.UI.myAudio.lastPlayed);
        // The mission text lasts between 4.9 s and 5.1 s.
        Engine.Run(4.9f);
        Assert.True(On("MissionCalText"));
        Engine.Run(0.2f);
        Assert.False(On("MissionCalText"));
    }

    [Fact]
    public void AnsweredCallPlaysVoicesWithSubtitlesAndOfficersThenStartsLevel()
    {
        PlayerPrefs.SetInt("CurrentLevel", 3);
        Play.Start();
        Play.UI.RequestForCall();
        Engine.Click(Find("BtnMobilePhone"));
        // Answering raises the phone on the player and hides the ringing button.
        var phone = Play.Player.GetComponent<PlayerController>().mobilePhone;
        Assert.True(phone.activeSelf);
        Assert.False(On("BtnMobilePhone"));
        var text = Play.Made("SubtitleText").GetComponent<UnityEngine.UI.Text>();
        // Timeline after answering: at 2.05 s the first officer appears with the subtitle and
        // Level4Voice1. At 3.05 s the second officer replaces the first. At 4.05 s the call ends
        // with Level4 on and the camera script off until 5.1 s later.
        Engine.Run(2.05f);
        Assert.True(On("Subtitle") && On("Level4Officer1"));
        Assert.Equal(("Mission 4: get moving.", "Level4Voice1"), (text.text, Play.UI.myAudio.lastPlayed.name));
        Engine.Run(1);
        Assert.True(On("Level4Officer2") && !On("Level4Officer1"));
        Assert.Equal("Mission 4: good luck.", text.text);
        Engine.Run(1);
        Assert.False(On("Subtitle") || phone.activeSelf || On("CamersScript"));
        Assert.True(On("Level4") && On("GamePlayBg"));
        Assert.Contains("Mission 4 Started", GameAnalytics.Events);
        Engine.Run(5.1f);
        Assert.True(On("CamersScript"));
    }

    [Fact]
    public void UnansweredCallDropsAfterEightSecondsAnsweredOneKeepsGoing()
    {
        Play.Start();
        Play.UI.RequestForCall();
        // An unanswered ring drops between 7.9 s and 8.1 s and starts no level.
        Engine.Run(7.9f);
        Assert.True(On("BtnMobilePhone"));
        Engine.Run(0.2f);
        Assert.False(On("BtnMobilePhone"));
        Assert.Null(Play.GM.activeLevel);
        // With shooting mode tapped on, a call answered 5 s into its ring is still in progress 8.1
        // s after the ring, and the shooting controls are hidden.
        Tap("ShowShootingMode");
        Play.UI.RequestForCall();
        Engine.Run(5);
        Engine.Click(Find("BtnMobilePhone"));
        Engine.Run(3.1f);
        Assert.False(On("ShootingControls"));
        Assert.True(Play.UI.callInProgress);
    }

    [Fact]
    public void FourthKillWinsFirstLevelWithRewardUnlockAndTrialGunRevoked()
    {
        // Holder entries are gun numbers minus one, so 4 stands for the trial Gun5.
        PlayerPrefs.SetInt("CashReward", 100);
        PlayerPrefs.SetInt("CurentGun", 5);
        PlayerPrefs.SetInt("Gun5", 1);
        PlayerPrefs.SetInt("IsHaveTry", 1);
        Play.Mission(0);
        DataHolderScript.Instance.weaonHolder.Add(4);
        Play.Kill(1, 2, 3);
        // Three kills and 17 s do not win. The fourth kill wins between 15.9 s and 16.1 s later.
        Engine.Run(17);
        Assert.False(On("WinScreen"));
        Play.Kill(4);
        Engine.Run(15.9f);
        Assert.False(On("WinScreen"));
        Engine.Run(0.2f);
        Assert.True(On("WinScreen"));
        Assert.False(On("Level1"));
        // Resulting values: cash 100 + 500 = 600, LevelsDone and CurrentLevel at 1, the trial gun
        // revoked and the holder back to the pistol alone.
        Assert.Equal((1, 1, 600, 0, 0), (Pref("LevelsDone"), Pref("CurrentLevel"), Pref("CashReward"), Pref("Gun5"), Pref("IsHaveTry")));
        Assert.Equal("YOU HAVE EARNED 500 CASH REWARD", Play.UI.cashRewardTxt.text);
        Assert.Equal(new[] { 0 }, DataHolderScript.Instance.weaonHolder);
        Assert.Contains("Mission 1 Completed", GameAnalytics.Events);
    }

    [Fact]
    public void RobberyNeedsTwoKillsAfterBriefcaseAndLevelFourSixPoliceCars()
    {
        Play.Mission(1);
        // Level 2 needs the briefcase and then two kills; one kill followed by 3 s shows no win.
        Play.GM.PickBarefcase();
        Play.Kill(1);
        Engine.Run(3);
        Assert.False(On("WinScreen"));
        Play.Kill(2);
        Engine.Run(2.6f);
        Assert.True(On("WinScreen"));

        Play.Mission(3);
        // Each copy of the police car blown up with 100 damage counts once. Objective 2 shows from
        // the third car, five cars plus 3 s show no win, and the win shows within 2.1 s after the
        // loop.
        var car = Find("PoliceCar");
        for (int i = 1; i <= 7; i++)
        {
            var copy = UnityEngine.Object.Instantiate(car);
            copy.GetComponent<Blast>().GetDamage(100, copy);
            Assert.Equal(i >= 3, On("Level4Objective2"));
            if (i == 5)
            {
                Engine.Run(3);
                Assert.False(On("WinScreen"));
            }
        }
        Engine.Run(2.1f);
        Assert.True(On("WinScreen"));
        Assert.DoesNotContain("ERROR", Log.ToString()); // the seventh car starts no second win
    }

    [Fact]
    public void JailBreakFourKillsAndJailDoorStepWinLevelNine()
    {
        Play.Mission(8);
        // Breaking the jail moves the player to a fixed spot within 2.6 s and shows objective 10.
        // Objective 4 shows only at the fourth kill, which also turns the camera script off.
        Play.GM.Level9JailBroke();
        Engine.Run(2.6f);
        Assert.Equal(new Vector3(1329.59f, 28.858f, 1458.085f), Play.Player.transform.position);
        Assert.True(On("Level9Objective10"));
        Play.Kill(1, 2, 3);
        Assert.False(On("Level9Objective4"));
        Play.Kill(4);
        Assert.True(On("Level9Objective4"));
        Assert.False(On("CamersScript"));
        Engine.Run(3.1f);
        // After the door camera point, the win comes between 5.9 s and 6.1 s.
        Play.GM.jailDoorPointCamOn();
        Engine.Run(5.9f);
        Assert.False(On("WinScreen"));
        Engine.Run(0.2f);
        Assert.True(On("WinScreen"));
    }

    [Fact]
    public void LastLevelShowsResetDialogAndUnlockStopsAtTen()
    {
        // LevelsDone at 10 with Mission(9) plays the last level. Its finale shows the reset
        // dialog, with no win screen and no ring, and leaves LevelsDone at 10 and CurrentLevel at
        // 9.
        PlayerPrefs.SetInt("LevelsDone", 10);
        Play.Mission(9);
        Play.Kill(1, 2, 3);
        Assert.True(On("Level10Objective8"));
        Play.Kill(4);
        Engine.Run(0.5f);
        Play.GM.killingGangstarCount(); // a fifth kill starts no second finale
        Engine.Run(6.2f);
        Assert.True(On("ResetDialog"));
        Assert.DoesNotContain("ERROR", Log.ToString());
        Assert.False(On("WinScreen") || On("BtnMobilePhone"));
        Assert.Equal((1, 10, 9), (Pref("GameCompleted"), Pref("LevelsDone"), Pref("CurrentLevel")));
    }

    [Fact]
    public void DamageFlashesAndLowersBarAndReviveRestoresFullHealth()
    {
        Play.Start();
        // One D press leaves the bar at -20 and opens the revive panel. The damage flash is gone
        // within 0.25 s.
        Engine.PressKey(KeyCode.D);
        Engine.Step();
        Assert.Equal(-20, Play.GM.healthSlider.value);
        Assert.True(On("DamageSprite") && On("RevivePanel"));
        Engine.Run(0.25f);
        Assert.False(On("DamageSprite"));
        // Revive takes effect one step after the click, restoring health and bar to 100 and
        // closing the panel.
        Engine.Click(Find("BtnRevive"));
        Assert.True(On("RevivePanel"));
        Engine.Step();
        Assert.Equal(100, Play.GM.playerHealth);
        Assert.Equal(100, Play.GM.healthSlider.value);
        Assert.False(On("RevivePanel"));
    }

    [Fact]
    public void DieShowsLoseScreenAndEndsGame()
    {
        Play.Start();
        var player = Play.Player;
        Engine.PressKey(KeyCode.D);
        Engine.Step();
        // Dying at once sets gameOver and the Death animator bool and disables control. The lose
        // screen comes, and the player deactivates, within 1.05 s.
        Engine.Click(Find("BtnDie"));
        Assert.True(Play.GM.gameOver && player.GetComponent<Animator>().GetBool("Death"));
        Assert.False(player.GetComponent<PlayerController>().enabled || On("RevivePanel"));
        Engine.Run(1.05f);
        Assert.True(On("LoseScreen"));
        Assert.False(player.activeSelf);
        Assert.Contains("Mission 0 Failed", GameAnalytics.Events);
        // Damage after game over leaves health at 0.
        Engine.PressKey(KeyCode.D);
        Engine.Step();
        Assert.Equal(0, Play.GM.playerHealth);
    }

    [Fact]
    public void WaterDamageEndsGameAtZero()
    {
        Play.Start();
        // Two hits of 60: the first leaves the game running. The second ends it at once with
        // health 0, and the lose screen follows within 0.25 s.
        Play.GM.ReducePlayerHealthForWater(60, false);
        Engine.Run(1);
        Assert.False(Play.GM.gameOver || On("LoseScreen"));
        Play.GM.ReducePlayerHealthForWater(60, false);
        Assert.True(Play.GM.gameOver);
        Assert.Equal(0, Play.GM.playerHealth);
        Engine.Run(0.25f);
        Assert.True(On("LoseScreen"));
    }

    [Fact]
    public void ButtonsUnderTheCanvasTakeNoClickDuringTheIntroAndPauseShowsAdOnAndroid()
    {
        // On Android, a pause click before the instruction panel closes is refused and logged.
        // After the panel closes, pausing leaves GamePlay's ad entry, index 2, no longer marked
        // first.
        Application.platform = RuntimePlatform.Android;
        Load("GamePlay");
        Engine.Click(Find("BtnPause"));
        Assert.False(Play.GM.gamePaused);
        Assert.Contains("BtnPause can't be clicked now", Log.ToString());
        Play.Made("IntroAnimation").GetComponent<IntroAnimation>().Skip();
        Engine.Click(Find("BtnInstructionOK"));
        Engine.Click(Find("BtnPause"));
        Assert.True(Play.GM.gamePaused);
        Assert.False(ObveRia.Instance.getMediationManager().scenesArray[2].interstitialAndVideoDetails.IsFirst);
    }

    [Fact]
    public void PauseMutesAllButMusicAndStopsTimeResumeRestores()
    {
        Play.Start();
        Engine.Click(Find("BtnPause"));
        // Pause stops time and shows an interstitial. It mutes the player's audio but not the
        // background music.
        Assert.Equal(0, Time.timeScale);
        Assert.True(On("PauseScreen") && Play.GM.gamePaused && Play.Player.GetComponent<AudioSource>().mute);
        Assert.False(Find<AudioSource>("GamePlayBg").mute);
        Assert.Contains("CytarenSdk: interstitial shown", Log.ToString());
        Engine.Click(Find("BtnResume"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(On("PauseScreen") || Play.GM.gamePaused || Play.Player.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void RestartRevokesTrialGunAndReloadsGamePlayAtNormalTime()
    {
        // Restart revokes trial gun 3, zeroes its try count and resets the time scale and holder
        // before the reload. The reload lands two steps later as one more load.
        PlayerPrefs.SetInt("IsHaveTry", 1);
        PlayerPrefs.SetInt("TryCount", 1);
        PlayerPrefs.SetInt("CurentGun", 3);
        PlayerPrefs.SetInt("Gun3", 1);
        Play.Start();
        DataHolderScript.Instance.weaonHolder.Add(2);
        Engine.Click(Find("BtnPause"));
        Engine.Click(Find("BtnRestart"));
        Assert.Equal((1f, 0, 0, 0), (Time.timeScale, Pref("Gun3"), Pref("TryCount"), Pref("IsHaveTry")));
        Assert.Equal(new[] { 0 }, DataHolderScript.Instance.weaonHolder);
        Assert.True(On("LoadingScreen"));
        int loads = Scenes.Loads;
        Engine.Step();
        Engine.Step();
        Assert.Equal(("GamePlay", loads + 1), (Scene, Scenes.Loads));
    }

    [Fact]
    public void MainMenuLoadsMenu()
    {
        Play.Start();
        Engine.Click(Find("BtnPause"));
        Engine.Click(Find("BtnMainMenu"));
        // The menu loads two steps after the click, with the time scale back at 1.
        Engine.Step();
        Engine.Step();
        Assert.Equal(("Menu", 1f), (Scene, Time.timeScale));
    }

    static void LevelEnds(bool won)
    {
        // Runs the end-of-level coroutine directly with the given outcome, then steps once before
        // the test reads its effects.
        Play.UI.StartCoroutine(Play.UI.GameOverUI(won, 0));
        Engine.Step();
    }

    [Fact]
    public void NextLevelAfterAWinPlaysTheNextChapter()
    {
        PlayerPrefs.SetInt("LevelsDone", 2);
        // Winning level 3 and clicking Next sets LevelsDone and CurrentLevel to 3 and moves the
        // player before the reload. The reloaded mission then reports Mission 4, not 5.
        Play.Mission(2);
        LevelEnds(true);
        var player = Play.Player;
        Engine.Click(Find("BtnNextLevel"));
        Assert.Equal((3, 3), (Pref("LevelsDone"), Pref("CurrentLevel")));
        Assert.Equal(new Vector3(816.8f, 28.846f, 1122.2f), player.transform.position);
        int loads = Scenes.Loads;
        Engine.Step();
        Engine.Step();
        Assert.Equal(("GamePlay", loads + 1), (Scene, Scenes.Loads));
        Play.Mission(3);
        Assert.Contains("Mission 4 Started", GameAnalytics.Events);
        Assert.DoesNotContain("Mission 5 Started", GameAnalytics.Events);
    }

    [Fact]
    public void KillCashIsSavedOnceAndAWinAddsOnlyTheReward()
    {
        PlayerPrefs.SetInt("CashReward", 1000);
        Play.Mission(0);
        // Kill cash is saved at once, from 1000 to 1100 to 1200. The win then adds only the 500
        // reward, giving 1700.
        Play.UI.AddCivilianKillCash(100);
        Assert.Equal(1100, Pref("CashReward"));
        Play.UI.AddCivilianKillCash(100);
        Assert.Equal(1200, Pref("CashReward"));
        LevelEnds(true);
        Assert.Equal(1700, Pref("CashReward"));
    }

    [Fact]
    public void TrialGunEndsWithTheLevelAndABoughtOneStays()
    {
        PlayerPrefs.SetInt("CashReward", 2000);
        Load("GunSelection");
        // A tried Minigun is revoked by a lost level. A bought one at 2000 stays after a loss and
        // a restart, leaving 0 cash.
        Engine.Click(Find("BtnMinigun"));
        Engine.Step();
        Engine.Click(Find("BtnTry"));
        Engine.Run(2);
        Play.Start();
        LevelEnds(false);
        Assert.Equal((0, 0, 0), (Pref("Gun5"), Pref("IsHaveTry"), Pref("TryCount")));
        Assert.DoesNotContain(4, DataHolderScript.Instance.weaonHolder);
        Load("GunSelection");
        Engine.Click(Find("BtnMinigun"));
        Engine.Step();
        Engine.Click(Find("BtnBuy"));
        Play.Start();
        LevelEnds(false);
        Engine.Click(Find("BtnLoseRestart"));
        Load("GunSelection");
        Assert.Equal((1, 0), (Pref("Gun5"), Pref("CashReward")));
    }

    [Fact]
    public void AfterGameResetClearsProgressAndReloadsKeepOnlyCloses()
    {
        PlayerPrefs.SetInt("GameCompleted", 1);
        PlayerPrefs.SetInt("LevelsDone", 10);
        PlayerPrefs.SetInt("CurrentLevel", 9);
        Play.Start();
        // No closes the dialog and keeps progress. Yes, after a new Start, zeroes all three values
        // and reloads GamePlay.
        Engine.Click(Find("BtnResetNo"));
        Assert.False(On("ResetDialog"));
        Assert.Equal((1, 10, 9), (Pref("GameCompleted"), Pref("LevelsDone"), Pref("CurrentLevel")));
        Play.Start();
        int loads = Scenes.Loads;
        Engine.Click(Find("BtnResetYes"));
        Assert.Equal((0, 0, 0), (Pref("GameCompleted"), Pref("LevelsDone"), Pref("CurrentLevel")));
        Engine.Step();
        Engine.Step();
        Assert.Equal(("GamePlay", loads + 1), (Scene, Scenes.Loads));
    }
}
