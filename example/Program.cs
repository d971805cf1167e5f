using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the host's part as the engine and a player would. Loads Home, taps Play, taps
/// the guide away, then fires each arrow and reports its contact with the wood until the level is
/// won, and prints the saved progress and coins.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "archerygame-example");
        if (Directory.Exists(data)) Directory.Delete(data, true);
        Host.Reset(data);
        Scenes.Register();
        // The game's requests go through the proxy: its cloud-config pull reaches the stand-in server,
        // and the https country lookup stays on this machine too (refused there: the country stays US).
        Environment.SetEnvironmentVariable("HTTP_PROXY", CloudServer.Start());
        Environment.SetEnvironmentVariable("HTTPS_PROXY", CloudServer.Start());

        Host.LoadScene("Home");
        Host.StepSeconds(1f);
        // Home stays up in real time until its cloud-config pull has landed (5 s at most).
        for (int frame = 0; frame < 300 && !Host.Log.Exists(l => l.Contains("CloudControlManager.success") || l.Contains("CloudControlManager.failed")); frame++)
        {
            System.Threading.Thread.Sleep(16);
            Host.Step();
        }
        Tap("Play");
        Host.StepSeconds(1.5f);
        Console.WriteLine("Scene: " + Host.ActiveScene);
        Tap("GuideTap");
        Host.StepSeconds(0.5f);

        GameObject wood = Host.Find("Wood");
        for (int shot = 0; ; shot++)
        {
            GameObject arrow = Host.Find("Arrow_" + shot);
            if (arrow == null) break;
            Host.Click(new Vector2(Screen.width / 2f, Screen.height / 3f));
            for (int frame = 0; frame < 600 && !Touches(arrow, wood); frame++) Host.Step();
            Host.Contact(arrow, wood);
            Host.StepSeconds(0.5f);
        }
        Host.StepSeconds(3f);

        GameObject endDialog = Host.Find("DialogLevelEnd(Clone)");
        DialogLevelEnd end = endDialog == null ? null : endDialog.GetComponent<DialogLevelEnd>();
        bool won = end != null && end.IsShowing() && end.textLevelSuccessful.gameObject.activeSelf;
        Console.WriteLine("Level end dialog: " + (end == null ? "not shown" : won ? "win" : "fail"));
        int current = LevelManager.GetCurrentLevel();
        Console.WriteLine("Current level: " + current + (LevelManager.HasLevelUnlocked(current) ? " (unlocked)" : " (locked)"));
        Console.WriteLine("Unlocked levels: 1 to " + LevelManager.GetUnlockedLevel());
        Console.WriteLine("Completed levels: " + string.Join(", ", LevelManager.GetCompletedLevelSet().OrderBy(l => l)));
        Console.WriteLine("Coins: " + CurrencyManager.GetBalance());
        return won && Host.Exceptions.Count == 0 ? 0 : 1;
    }

    static void Tap(string name)
    {
        GameObject go = Host.Find(name);
        if (go == null || !Host.Tap(go.GetComponent<Button>())) Console.WriteLine("Could not tap " + name);
    }

    static bool Touches(GameObject a, GameObject b)
    {
        Bounds p = a.GetComponent<Renderer>().bounds, q = b.GetComponent<Renderer>().bounds;
        return Math.Abs(p.center.x - q.center.x) <= p.extents.x + q.extents.x
            && Math.Abs(p.center.y - q.center.y) <= p.extents.y + q.extents.y;
    }
}
