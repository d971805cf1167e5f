/*
 * Tests CloudControlManager against CloudServer, whose reply body each test sets through
 * CloudServer.Body, and check which ad and game values the manager keeps. Pull clears the log and
 * calls Init. When the log shows a request went out, it steps frames until a success or failure
 * line appears, so its result tells whether Init chose to pull at all. The refresh time kept in
 * PlayerPrefs under RefreshTime gates those pulls, and Age rewrites it to fake elapsed hours.
 * Dispose puts back the default body and pulls again, so later tests start from the default
 * config.
 */
using System;
using System.Reflection;
using System.Threading;
using Archery;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The cloud config pulled from the stand-in server (HTTP_PROXY points the game's URL at it).</summary>
public class CloudConfigTests : WorldTest, IDisposable
{
    /// <summary>
    /// Must match the key the manager stores its refresh time under, since Age overwrites that
    /// entry directly.
    /// </summary>
    const string RefreshTime = "CloudControlManager.RefreshTime";

    /// <summary>
    /// Waiting comes before clearing, so a late answer cannot land after the prefs and log have
    /// been emptied.
    /// </summary>
    public CloudConfigTests()
    {
        // A pull that an earlier test's Home started may still be in flight: let it land first.
        Wait(() => !(bool)Field("isRunning").GetValue(Manager));
        PlayerPrefs.DeleteAll();
        Host.Log.Clear();
    }

    static object Manager
    {
        // Reads the private static singleton by reflection, because the tests need its private
        // fields and methods.
        get { return typeof(CloudControlManager).GetField("sInstance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null); }
    }

    static FieldInfo Field(string name)
    {
        return typeof(CloudControlManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
    }

    static void Wait(Func<bool> done)
    {
        // Gives up after 1000 rounds of a 5 ms sleep and one frame, so at least about 5 s of wall
        // time. The sleep lets the request's answer arrive before the next frame handles it.
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Thread.Sleep(5);
            Host.Step();
        }
        // A timeout fails the test here rather than letting it continue on stale state.
        Assert.True(done());
    }

    static string Served(string switcher, int frequency, int continueCount)
    {
        // Served("on", 3, 2), for example, gives switcher on, frequency 3 and continueCount 2,
        // which AssertConfig(true, 3, 2) then expects.
        return "{\"code\":200,\"data\":{\"ad\":{\"switcher\":\"" + switcher + "\",\"frequency\":" + frequency
            + "},\"game\":{\"continueCount\":" + continueCount + "}}}";
    }

    /// <summary>Init, and when it sent a request, steps frames until its answer (or failure) is handled.</summary>
    static bool Pull()
    {
        Host.Log.Clear();
        CloudControlManager.Init();
        // False means Init sent no request, as happens while the stored refresh time is recent.
        if (!Host.Log.Exists(l => l.Contains("PullCloudConfig"))) return false;
        Wait(() => Host.Log.Exists(l => l.Contains("CloudControlManager.success") || l.Contains("CloudControlManager.failed")));
        return true;
    }

    static void AssertConfig(bool on, int frequency, int continueCount)
    {
        Assert.Equal(on, CloudControlManager.IsLevelADEnable());
        Assert.Equal(frequency, CloudControlManager.GetLevelADInterval());
        Assert.Equal(continueCount, CloudControlManager.GetLevelContinueCount());
    }

    static void Tap(string name)
    {
        Assert.True(Host.Tap(Host.Find(name).GetComponent<Button>()));
    }

    static void Age(double hours)
    {
        // Stores now minus the given hours as text. Age(5.9) stays inside the six-hour gate, and
        // Age(6.01) passes it.
        PlayerPrefs.SetString(RefreshTime, DateTime.Now.AddHours(-hours).ToString());
    }

    [Fact]
    public void AFirstInitPullsTheServedConfigAndKeepsItInPlayerPrefs()
    {
        CloudServer.Body = "{\"code\":200,\"data\":{\"ad\":{\"switcher\":\"off\",\"frequency\":3}}}";
        Assert.True(Pull());
        // A data part that is missing keeps its defaults.
        AssertConfig(false, 3, 6);

        // A new start reads the config and the refresh time back from the prefs file.
        Host.ReloadPlayerPrefs();
        // Reloads the config from the prefs the way a new start would, without creating a new
        // manager.
        typeof(CloudControlManager).GetMethod("InitConfigFromCache", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Manager, null);
        AssertConfig(false, 3, 6);
        Assert.False(Pull());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PullsAtMostEverySixHours()
    {
        CloudServer.Body = Served("on", 3, 2);
        Assert.True(Pull());
        AssertConfig(true, 3, 2);

        CloudServer.Body = Served("off", 4, 5);
        Assert.False(Pull());
        Age(5.9);
        Assert.False(Pull());
        AssertConfig(true, 3, 2);

        Age(6.01);
        Assert.True(Pull());
        AssertConfig(false, 4, 5);
        Assert.False(Pull());
    }

    [Fact]
    public void AFailedPullKeepsTheEarlierConfigAndTriesAgainNextTime()
    {
        CloudServer.Body = Served("off", 3, 2);
        Assert.True(Pull());
        // Seven hours back, so each of the bad bodies below is actually requested.
        Age(7);
        foreach (string body in new[] { Served("on", 9, 9).Replace("200", "500"), "{\"code\":200}", "not json" })
        {
            CloudServer.Body = body;
            Assert.True(Pull());
            AssertConfig(false, 3, 2);
        }
        // Only one exception is expected across all three bad bodies.
        Assert.Single(Host.Exceptions);

        CloudServer.Body = Served("on", 9, 9);
        // With the server down, the request fails in transport and the manager logs failed.
        CloudServer.Stop();
        try
        {
            Assert.True(Pull());
            Assert.Contains(Host.Log, l => l.Contains("CloudControlManager.failed"));
            AssertConfig(false, 3, 2);
        }
        finally
        {
            CloudServer.Start();
        }

        // Nothing above moved the refresh time: the next Init pulls.
        Assert.True(Pull());
        AssertConfig(true, 9, 9);
    }

    [Fact]
    public void PulledCountAndFrequencyDecideTheRescueAndTheInterstitial()
    {
        // The defaults (6 arrows, every 8 plays) would offer neither after one arrow and 2 plays.
        CloudServer.Body = Served("on", 2, 1);
        LevelManager.SetLevelGuideShown(true);
        LevelManager.SetPlayCount(2);
        Host.SetUnityAdReady("rewardedVideo", ShowResult.Finished);
        Scenes.Register();
        Host.LoadScene("Home");
        Wait(() => Host.Log.Exists(l => l.Contains("CloudControlManager.success")));
        Tap("Play");
        Host.StepSeconds(1.5f);
        // The wall is a trigger, and Host.Contact delivers the arrow's hit on it directly.
        GameObject wall = Scenes.Sprite("Wall", Global.TAG_Wall, new Vector3(0, 4.5f, 0), 1f);
        wall.GetComponent<Collider2D>().isTrigger = true;

        Host.Click(new Vector2(Screen.width / 2f, Screen.height / 3f));
        Host.Step(3);
        Host.Contact(Host.Find("Arrow_0"), wall);
        Host.StepSeconds(2f);
        DialogLevelRescue rescue = Host.Find("DialogLevelRescue(Clone)").GetComponent<DialogLevelRescue>();
        Assert.True(rescue.IsShowing());

        Tap("No");
        Host.StepSeconds(2f);
        Assert.True(Host.Find("DialogLevelEnd(Clone)").GetComponent<DialogLevelEnd>().IsShowing());
        // The interstitial comes from the pulled frequency 2, not from the default of 8.
        Assert.Contains(Host.Log, l => l.Contains("passive_ad"));
        Assert.Empty(Host.Exceptions);
    }

    public new void Dispose()
    {
        // Back to the served data file (the defaults: on, 8, 6) for the other tests.
        CloudServer.Body = null;
        // Clearing the refresh time makes this Pull actually request the default body.
        PlayerPrefs.DeleteAll();
        Pull();
        base.Dispose();
    }
}
