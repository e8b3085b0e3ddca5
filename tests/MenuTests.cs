/*
 * Exercises the menu and level-selection scenes through the GameTest harness. Each test seeds
 * PlayerPrefs or engine globals, loads a scene with Load, then drives clicks and frame steps
 * through Engine. It then checks the scene name, UI object states and stored prefs. Menu and
 * Levels look their component up by object name on every read, so they only make sense after Load
 * has run.
 */
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static MainMenu Menu => Find<MainMenu>("MainMenu");

    static LevelSelectionManager Levels => Find<LevelSelectionManager>("LevelSelection");

    [Fact]
    public void MenuStartResetsTimeHidesRemoveAdsLogsAndKeepsScreenOn()
    {
        // Time.timeScale and Screen.sleepTimeout start at 0, so the asserts after Load only pass
        // if the menu's start-up sets them to 1 and NeverSleep. With this pref at 1,
        // removeAddButton is expected to be inactive.
        PlayerPrefs.SetInt("real.gangster.crime_rds", 1);
        Time.timeScale = 0;
        Screen.sleepTimeout = 0;
        Load("Menu");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Menu.removeAddButton.activeSelf);
        Assert.Contains("Menu", GameAnalytics.Events);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void PlayShowsLoadingBarAtLoadProgressThenLoadsMainSelection()
    {
        Load("Menu");
        var mm = Menu;
        Engine.Click(Find("BtnPlay"));
        Assert.Same(mm.clickSound, mm.GetComponent<AudioSource>().lastPlayed);
        Assert.True(mm.LoadingDailog.gameObject.activeSelf);
        // Right after the click the scene is still Menu. The switch to MainSelection and the 0.9
        // fill only show up after one Engine.Step. 0.9 is where Unity's async load progress stops
        // before activation.
        Assert.Equal("Menu", Scene);
        Engine.Step();
        Assert.Equal(0.9f, mm.LoadingFiller.fillAmount);
        Assert.Equal("MainSelection", Scene);
    }

    [Fact]
    public void QuitEndsProgramWhileRemoveAdsMoreGamesRateUsOnlyClick()
    {
        Load("Menu");
        foreach (var b in new[] { "BtnRemoveAds", "BtnMoreGames", "BtnRateUs" })
            Engine.Click(Find(b));
        // The extra step gives any deferred effect of the three clicks a frame to happen. The
        // tuple then checks that the scene did not change and that no quit was requested.
        Engine.Step();
        Assert.Equal(("Menu", false), (Scene, Engine.QuitRequested));
        Engine.Click(Find("BtnQuit"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LevelSelectionUnlocksButtonsUpToLevelsDone()
    {
        PlayerPrefs.SetInt("LevelsDone", 2);
        Load("MainSelection");
        var buttons = Levels.levelbtns;
        for (int i = 0; i < buttons.Length; i++)
        {
            // With LevelsDone 2, indexes 0, 1 and 2 are enabled with an inactive first child. From
            // index 3 on, buttons are disabled and their first child is shown.
            Assert.Equal(i <= 2, buttons[i].enabled);
            Assert.Equal(i > 2, buttons[i].transform.GetChild(0).gameObject.activeSelf);
        }
    }

    [Fact]
    public void FinishedGameOpensAllTenChaptersWithoutError()
    {
        PlayerPrefs.SetInt("LevelsDone", 10);
        Screen.sleepTimeout = 0;
        Load("MainSelection");
        Assert.All(Levels.levelbtns, b => Assert.True(b.enabled && !b.transform.GetChild(0).gameObject.activeSelf));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void SelectChapterStoresLevelAndLoadsGamePlay()
    {
        PlayerPrefs.SetInt("LevelsDone", 2);
        Load("MainSelection");
        var dialog = Levels.LoadingDialog.gameObject;
        Engine.Click(Find("BtnLevel3"));
        // BtnLevel3 stores 2, so CurrentLevel is one less than the number in the button's name.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(dialog.activeSelf);
        Engine.Step();
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void GoBackReloadsMainSelection()
    {
        Load("MainSelection");
        // The load count is taken before the click, so the assert proves MainSelection was loaded
        // again and not just left open.
        int loads = Scenes.Loads;
        Engine.Click(Find("BtnBack"));
        Engine.Step();
        Assert.Equal(("MainSelection", loads + 1), (Scene, Scenes.Loads));
    }
}
