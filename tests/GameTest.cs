using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, a fresh clock and its own save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "housegame-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        ClearScene();
    }

    /// <summary>Destroys every object and starts the clock again; the save folder stays, as on a restart.</summary>
    protected void ClearScene()
    {
        Engine.Reset();
        Engine.PersistentDataPath = SaveFolder;
    }

    /// <summary>Runs the frames of the given number of seconds.</summary>
    protected static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameStep); i++) Engine.Step();
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }
}
