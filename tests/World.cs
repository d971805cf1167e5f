using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine world with its own empty data folder.
/// </summary>
public abstract class WorldTest : IDisposable
{
    protected readonly string DataFolder;

    protected WorldTest()
    {
        DataFolder = Path.Combine(Path.GetTempPath(), "archery-tests", Guid.NewGuid().ToString("N"));
        Host.Quiet = true;
        Host.Reset(DataFolder);
    }

    public void Dispose()
    {
        if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
    }
}
