using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, through the start's own set-up, on its own saved-data folder. Restart
/// quits (saving, as Unity does) and starts again on the same folder. Play sends the player's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A fresh folder per test, so tests never share saved data.
    /// </summary>
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "fishing-tests", Guid.NewGuid().ToString("N"));
    protected readonly List<string> Log = new List<string>();
    protected static SingletonUserData User { get { return Singleton<SingletonUserData>.Instance; } }
    protected static MissionManager Missions { get { return Singleton<MissionManager>.Instance; } }

    protected GameTest()
    {
        Start();
    }

    protected void Start()
    {
        Host.Game.Start(DataPath, "Tester");
        // The sink is set after the start, so the test's Log gets every line the game prints from
        // then on.
        EngineHost.LogSink = Log.Add;
        // A new start of the program: every Singleton<T> forgets its instance and its quitting flags.
        foreach (Type type in typeof(MissionManager).Assembly.GetTypes())
        {
            Type b = type.BaseType;
            // Only types deriving directly from a closed Singleton<T> are handled. Open generic
            // bases have no fields to set.
            if (b == null || !b.IsGenericType || b.GetGenericTypeDefinition() != typeof(Singleton<>) || b.ContainsGenericParameters) continue;
            foreach (FieldInfo f in b.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (f.Name == "_instance" || f.Name == "applicationIsQuitting" || f.Name == "applicationQuits") f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : null);
        }
    }

    protected void Restart()
    {
        // Quit saves first, so Start reads back what the game wrote.
        EngineHost.Quit();
        Start();
    }

    /// <summary>Loads a scene as the start does.</summary>
    protected void Load(string scene)
    {
        Host.Game.Load(scene);
    }

    /// <summary>Sends the commands a player types; returns what the start printed for them.</summary>
    protected string Play(params string[] commands)
    {
        var output = new StringWriter();
        // A new writer per call, so the returned text holds only these commands' output.
        var host = new Host.Commands(output);
        foreach (string command in commands) host.Run(command);
        return output.ToString();
    }

    /// <summary>The texts the interface shows.</summary>
    protected List<string> Shown()
    {
        return Host.Display.Labels();
    }

    public void Dispose()
    {
        // The engine lets go of the folder before it is deleted.
        EngineHost.Reset(DataPath);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
