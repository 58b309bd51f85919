using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test gets a fresh data folder and a fresh engine, and plays through the
/// host as a player would. Restart() stands for quitting the program and starting it again.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    protected StringWriter Output = new StringWriter();
    protected GameHost Host;

    protected HostTest()
    {
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        ResetProgram();
    }

    /// <summary>Starts the program: boot scene, then the galaxy scene.</summary>
    protected GameHost StartGame()
    {
        Host = new GameHost(Output);
        Host.Start();
        return Host;
    }

    /// <summary>Quits and starts the program again with the same data folder.</summary>
    protected GameHost Restart()
    {
        Application.Quit();
        ResetProgram();
        return StartGame();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        var before = Output.ToString().Length;
        foreach (var line in lines)
        {
            Host.Execute(line);
        }
        return Output.ToString().Substring(before);
    }

    /// <summary>What the screen shows now.</summary>
    protected string Screen() => Run("screen");

    /// <summary>Starts the program, chooses the difficulty and skips the intro, so the galaxy menu shows.</summary>
    protected void OpenMenu(string difficulty = "Easy")
    {
        StartGame();
        Run("click Difficulty_" + difficulty, "wait 1", "key Intro/Skip", "key Intro/Skip", "wait 1");
    }

    /// <summary>Launches planet 0 from the star map and waits out the sector intro.</summary>
    protected void LaunchFirstPlanet() => Run("click Planet_0", "click Launch", "key Intro/Skip", "key Intro/Skip", "wait 6");

    /// <summary>World speed up to five times.</summary>
    protected void Faster() => Run("click SpeedUpButton", "click SpeedUpButton", "click SpeedUpButton");

    /// <summary>Types LINE into the cheat console's input line and presses Enter.</summary>
    protected static void SubmitCheat(string line)
    {
        var input = UnityEngine.Object.FindObjectsOfType<TMP_InputField>(true).Single(field => field.name == "CheatConsoleInput");
        input.text = line;
        input.onSubmit.Invoke(input.text);
    }

    /// <summary>The static state a new program starts with; a test class with more static state adds its own.</summary>
    protected virtual void ResetProgram()
    {
        EngineLoop.Reset();
        Galaxy.ActiveGalaxy = null;
        typeof(Galaxy).GetProperty(nameof(Galaxy.CurrentExcursion)).SetValue(null, null);
    }

    public void Dispose()
    {
        ResetProgram();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
