using AdServerStandIn;
using CnControls;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine and empty PlayerPrefs, the start program's scenes registered
/// against one ad server stand-in, and helpers to load scenes and step frames as the engine does.
/// </summary>
public abstract class GameTest
{
    protected static readonly AdServer Server;

    static GameTest()
    {
        Server = AdServer.Start();
        Scenes.Register(Server.Url);
    }

    /// <summary>What the game logged during this test.</summary>
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(Log);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        CrossPlatformInputManager.Reset();
        CnInputManager.Reset();
        GameAnalytics.Events.Clear();
        AppStore.Paid = false;
        CarSelection.Counter = 0;
    }

    /// <summary>Loads a scene by name, as the engine does, and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static void Tap(string button)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        Engine.Step();
        CrossPlatformInputManager.SetButtonUp(button);
    }
}
