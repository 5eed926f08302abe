using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example on cleared PlayerPrefs and plays it through its own commands; the engine
/// stand-in is static, so tests run one at a time.
/// </summary>
public static class Play
{
    public static StringWriter Output { get; private set; }

    public static void Start(params (string key, int value)[] prefs)
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        foreach ((string key, int value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Output = new StringWriter();
        Console.SetOut(Output);
        Scenes.Start();
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Execute(line);
        }
    }

    public static T Get<T>(string objectName) where T : Component
    {
        return Host.Objects.Last(g => g.name == objectName).GetComponent<T>();
    }

    public static GameController Game => Get<GameController>("GameController");

    public static Player Player(int index) => Get<Player>("Player" + index);

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    public static void Until(Func<bool> condition, float seconds = 10)
    {
        for (float waited = 0; !condition() && waited < seconds; waited += Commands.FrameSeconds)
        {
            Host.RunFrame(Commands.FrameSeconds);
        }
        Assert.True(condition(), "condition not met in " + seconds + " s");
    }

    /// <summary>Taps start and runs frames up to the bang.</summary>
    public static void ToTheBang()
    {
        Do("click GameController StartTrigger");
        Until(() => Game.startRound);
    }
}
