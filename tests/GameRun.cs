// Test helper: one fresh scene per test with its own save file, driven by the start's typed commands.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly string folder = Directory.CreateTempSubdirectory("race").FullName;
    readonly bool zysdk;

    public Session Session { get; private set; }

    /// <param name="save">Lines of the saved-progress file to start from, as "type key=value".</param>
    public GameRun(string save = null, bool zysdk = false)
    {
        this.zysdk = zysdk;
        PlayerPrefs.FilePath = Path.Combine(folder, "PlayerPrefs.txt");
        if (save != null)
        {
            File.WriteAllText(PlayerPrefs.FilePath, save);
        }
        Session = Session.Start(zysdk, output);
    }

    public string Output => output.ToString();

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(string commands)
    {
        int from = output.GetStringBuilder().Length;
        Session.RunAll(commands);
        return Output.Substring(from);
    }

    /// <summary>Ends the program as the player would and starts it again on the same save.</summary>
    public void Restart()
    {
        Engine.Quit();
        Session = Session.Start(zysdk, output);
    }

    public string SaveFile()
    {
        PlayerPrefs.Save();
        return File.ReadAllText(PlayerPrefs.FilePath);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
        Assert.DoesNotContain("Exception", Output);
    }
}
