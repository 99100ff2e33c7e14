using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the stand-in engine is static, so each test starts from a reset engine
/// with its own save folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string saveFolder;

    protected EngineTest()
    {
        Host.Reset();
        saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        Host.PersistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(saveFolder, true);
    }
}
