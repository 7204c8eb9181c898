using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh for each test, with its own save folder, and drives it as a player does.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        UnityEngine.Random.InitState(7);
        Engine.SetViews(Views.All);
        Engine.Reset();
        Engine.LoadScene("Init");
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }

    /// <summary>
    /// Presses a button and lets half a second of game time run, as the console does.
    /// </summary>
    protected void Click(string name)
    {
        Assert.Null(Engine.Click(name));
        Engine.Run(0.5f);
    }

    /// <summary>
    /// Starts the next run of the game with the balance of the saved profile changed.
    /// </summary>
    protected void NextRunWithGold(long gold)
    {
        LoginAsGuest();
        Engine.Quit();
        string file = Path.Combine(dataPath, "user.json");
        UserInfo user = JsonUtility.FromJson<UserInfo>(File.ReadAllText(file));
        user.money = gold;
        File.WriteAllText(file, JsonUtility.ToJson(user));
        Engine.Reset();
        Engine.LoadScene("Init");
        LoginAsGuest();
    }

    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static string Text(string name)
    {
        Text text = Engine.Find<Text>(name);
        return text == null ? null : text.text;
    }

    /// <summary>
    /// Guest login on Home, with the first-run daily reward dialog closed.
    /// </summary>
    protected void LoginAsGuest()
    {
        Click("PlayNow");
        if (Engine.Find<DailyReward>("DailyReward") != null)
        {
            Click("Close");
        }
    }
}
