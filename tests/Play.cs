// Test helper: starts the example's scene as a fresh install or as a restart on the same save
// folder, and drives it with the example's own commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string Folder;

    /// <summary>A fresh install: an empty save folder.</summary>
    public static void NewInstall(string language = "en")
    {
        Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Restart(language);
    }

    /// <summary>The app starts again on the same save folder: the game's singletons are new.</summary>
    public static void Restart(string language = "en")
    {
        foreach (Type type in new[] { typeof(GameManager), typeof(ResourceManager), typeof(BlockConfig) })
            type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(HESingleton<Localizatron>).GetField("made", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        ObscuredPrefs.Reload();
        HEKitLog.Clear();
        Host.LogWriter = TextWriter.Null;
        Session.Start(language, Folder);
    }

    /// <summary>Runs the commands in turn and returns the screen after the last.</summary>
    public static string Do(params string[] commands)
    {
        string screen = null;
        foreach (string command in commands) screen = Session.Do(command);
        return screen;
    }

    public static GameManager Game { get { return GameManager.GetInstance(); } }

    public static T Find<T>(string name) where T : Component
    {
        return Host.Objects.First(o => o.name == name).GetComponent<T>();
    }

    public static bool Shown(string name)
    {
        return Host.Objects.Any(o => o.name == name && o.activeInHierarchy);
    }
}
