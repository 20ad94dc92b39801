using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

static class TestHelpers
{
    /// <summary>Runs frames, a few real milliseconds apart, until done or ten real seconds pass.</summary>
    public static void StepUntil(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed < TimeSpan.FromSeconds(10))
        {
            Engine.Step();
            Thread.Sleep(3);
        }
    }
}

/// <summary>Points Resources at a folder of the test's own files while it lives.</summary>
sealed class TestResources : IDisposable
{
    readonly string m_OldRoot = UnityEngine.Resources.Root;
    public readonly string Root;

    public TestResources(string folder)
    {
        Root = Path.Combine(folder, "Resources");
        UnityEngine.Resources.Root = Root;
    }

    public void Write(string path, string text)
    {
        string file = Path.Combine(Root, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
    }

    public void Dispose() { UnityEngine.Resources.Root = m_OldRoot; }
}
