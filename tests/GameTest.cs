using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does, in a temporary save folder, and plays it by commands.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;
    protected Scene scene;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        Console.SetOut(output);
        Engine.Reset();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("LANG", null);
        Directory.Delete(data, true);
    }

    /// <summary>Saves what the last run kept, then starts a new run with these saved values.</summary>
    protected void Start(string lang = "en_US.UTF-8", params (string key, int value)[] saved)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        foreach ((string key, int value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        PlayerPrefs.Save();
        scene = new Scene();
        Engine.Frame();
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            scene.Command(command);
        }
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected bool Clickable(string button)
    {
        return scene.Clickable().Any(b => b.name == button);
    }

    /// <summary>From the main screen, through Go, to the first dish.</summary>
    protected void Play()
    {
        Run("wait 3", "click btnTapToPlay", "wait 2");
    }

    /// <summary>Taps when the dish is at x.</summary>
    protected void Tap(float x)
    {
        Vector3 before = scene.food.transform.position;
        Engine.Frame();
        float step = scene.food.transform.position.x - before.x;
        scene.food.transform.position = new Vector3(x - step, 2.75f, 0);
        Run("tap");
    }

    /// <summary>Cuts at x, then waits for the next dish.</summary>
    protected void Cut(float x)
    {
        Tap(x);
        Run("wait 1.2");
    }

    /// <summary>A round from the main screen with these cuts, to the end of the result's count.</summary>
    protected void Round(params float[] cuts)
    {
        Play();
        foreach (float x in cuts)
        {
            Cut(x);
        }
        AwaitResult();
    }

    /// <summary>Waits for the round to end and the result screen to finish counting.</summary>
    protected void AwaitResult()
    {
        for (int i = 0; i < 120 && !Clickable("btnDetectTouch"); i++)
        {
            Run("wait 0.5");
        }
        Assert.True(Clickable("btnDetectTouch"));
    }
}
