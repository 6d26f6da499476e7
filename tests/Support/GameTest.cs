using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh on its own saved-data folder; Restart quits (saving, as Unity does) and
/// starts again on the same folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "fishing-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(DataPath);
        Start();
    }

    protected void Start()
    {
        EngineHost.LogSink = null;
        EngineHost.Reset(DataPath);
        // A new start of the program: every Singleton<T> forgets its instance and its quitting flag.
        foreach (Type type in typeof(MissionManager).Assembly.GetTypes())
        {
            Type b = type.BaseType;
            if (b == null || !b.IsGenericType || b.GetGenericTypeDefinition() != typeof(Singleton<>) || b.ContainsGenericParameters) continue;
            foreach (FieldInfo f in b.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (f.Name == "_instance" || f.Name == "applicationIsQuitting") f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : null);
        }
    }

    protected void Restart()
    {
        EngineHost.Quit();
        Start();
    }

    public void Dispose()
    {
        EngineHost.Reset(DataPath);
        Directory.Delete(DataPath, true);
    }
}
