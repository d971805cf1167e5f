using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine world with its own empty data folder, as a new install
/// would: the game's static caches of saved state are emptied too (the process stays the same).
/// </summary>
public abstract class WorldTest : IDisposable
{
    protected readonly string DataFolder;

    protected WorldTest()
    {
        DataFolder = Path.Combine(Path.GetTempPath(), "archery-tests", Guid.NewGuid().ToString("N"));
        Host.Quiet = true;
        Environment.SetEnvironmentVariable("HTTP_PROXY", CloudServer.Start());
        Environment.SetEnvironmentVariable("HTTPS_PROXY", CloudServer.Start());
        Host.Reset(DataFolder);
        SetStatic(typeof(BtnBase), "clickTime", default(DateTime));
        SetStatic(typeof(LevelManager), "completedLevelSet", null);
        SetStatic(typeof(LevelSceneRecord), "sceneStack", new Stack<string>());
        SetStatic(typeof(LevelRescueHelper), "isRescueClicked", false);
        SetStatic(typeof(PurchaseClickHelper), "isPurchaseClicked", false);
        SetStatic(typeof(CoinStatisticsHelper), "from", null);
        SetStatic(typeof(ADRemoveStatisticsHelper), "from", null);
        SetStatic(typeof(LevelChoose), "fromScene", null);
    }

    /// <summary>A child object with a sprite, as balloon parts and particle parts are in the prefabs.</summary>
    protected static GameObject SpriteChild(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        go.transform.SetParent(parent.transform);
        return go;
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    public void Dispose()
    {
        if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
    }
}
