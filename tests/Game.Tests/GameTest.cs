using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs, level 1 and a fixed random seed, loads a scene of
/// play's build list and drives it as a player would; what the game logs is kept in log.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Player.level = 1;
        UnityEngine.Random.InitState(7);
        Engine.SetPointer(0, 0, false);
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>Loads the scene and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        Assert.True(Engine.Start(scene), "no scene " + scene);
        Engine.Frame();
    }

    protected static void Wait(float seconds) => Engine.Run(seconds);
    protected static void Click(string name) => Assert.True(Scenes.Click(name), "no button " + name);
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string TextOf(string name) => Get<Text>(name).text;
    protected static string SpriteOf(string name) => Get<Image>(name).overrideSprite?.name;
    protected static GameObject[] Active(string name) =>
        Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).ToArray();

    /// <summary>Presses the left button at a pixel, moves to another and lets go, a frame each.</summary>
    protected static void Drag(float fromX, float fromY, float toX, float toY)
    {
        Engine.SetPointer(fromX, fromY, true);
        Engine.Frame();
        Engine.SetPointer(toX, toY, true);
        Engine.Frame();
        Engine.SetPointer(toX, toY, false);
        Engine.Frame();
    }

    /// <summary>Runs one frame in which the left button (Fire1) goes down and call is made.</summary>
    protected static void WithFire1(Action call)
    {
        Engine.SetPointer(0, 0, true);
        Engine.Frame(call);
        Engine.SetPointer(0, 0, false);
    }

    protected void NoException() => Assert.DoesNotContain("Exception", log.ToString());
}
