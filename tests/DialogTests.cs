/*
 * Each test loads Home, taps Play to enter a level, fires arrows by clicking and reports their
 * hits with Host.Contact, then checks the dialog the level opens as it ends. Dialogs are
 * instantiated from the prefabs of Scenes.Dialogs and are found by their "(Clone)" names.
 * Progress, play count and coins live in LevelManager and CurrencyManager, so tests set them
 * before playing and assert on them after taps. Time advances only through Host.Step and
 * Host.StepSeconds.
 */
using Archery;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Level end, rescue, pause, guide and coin shortage dialogs, opened by a level as it ends.</summary>
public class DialogTests : WorldTest
{
    readonly GameObject arrow;
    readonly Dialog[] dialogs;

    public DialogTests()
    {
        Scenes.Register();
        arrow = Host.MakePrefab(Scenes.Arrow);
        dialogs = Scenes.Dialogs();
        // Marks the level guide as seen so its dialog doesn't cover the other dialogs; only the
        // guide test clears this.
        LevelManager.SetLevelGuideShown(true);
    }

    // Level 1's scene, built for another level's scene name.
    void Level()
    {
        Level00 level = new GameObject("Level").AddComponent<Level00>();
        level.wood = Scenes.Sprite("Wood", Global.TAG_Wood, new Vector3(0, 2, 0), 2f);
        // The generator sits at (0, -3, 0); the rescue test expects a revived arrow to be back at
        // that point.
        level.arrowGenerator = Scenes.ArrowGenerator(arrow, new Vector3(0, -3, 0));
        Scenes.DialogController(dialogs);
    }

    void Play(int level)
    {
        LevelManager.SetCurrentLevel(level);
        // Level 1 keeps the scene from Scenes.Register; any other level gets Level's layout under
        // its own scene name, which the tests expect to be Level_06 for level 3.
        if (level > 1) Host.RegisterScene(LevelManager.GetLevelScence(level), Level);
        Host.LoadScene("Home");
        // A few frames let Home load and start before its Play button is tapped, and the second
        // after the tap lets the level scene load.
        Host.Step(3);
        Tap("Play");
        Host.StepSeconds(1f);
    }

    // Fires arrows 0..count-1 into the wood, the last one into `last`, then waits for the end dialog.
    static void Shots(int count, string last)
    {
        for (int n = 0; n < count; n++)
        {
            // Each click fires the next arrow, named Arrow_n by its index, which Host.Find then
            // looks up by that name.
            Host.Click(new Vector2(360, 400));
            Host.Step(2);
            Host.Contact(Host.Find("Arrow_" + n), Host.Find(n == count - 1 ? last : "Wood"));
            Host.StepSeconds(0.3f);
        }
        Host.StepSeconds(1.4f);
    }

    static bool Tap(string name)
    {
        // Returns Host.Tap's result; tests assert false for buttons that can't be pressed, such as
        // NextLevel on the last level.
        return Host.Tap(Host.Find(name).GetComponent<Button>());
    }

    static Dialog Shown(string name)
    {
        GameObject go = Host.Find(name + "(Clone)");
        return go == null ? null : go.GetComponent<Dialog>();
    }

    static bool Failed()
    {
        DialogLevelEnd end = (DialogLevelEnd)Shown("DialogLevelEnd");
        // A failed level shows the same DialogLevelEnd as a win, and the two are told apart by
        // which of its texts is active.
        return end != null && end.IsShowing() && end.textLevelFailed.gameObject.activeSelf;
    }

    [Fact]
    public void WinRecordsTheLevelCountsCoinsUpAndGoesOnForFree()
    {
        Play(3);
        EventService.Instance.GetEvent<GameEvent.BALLOON_COIN>().Publish(5);
        Shots(6, "Wood");
        DialogLevelEnd end = (DialogLevelEnd)Shown("DialogLevelEnd");
        Assert.True(end.textLevelSuccessful.gameObject.activeSelf);
        Assert.Equal("0", end.textTotalCoin.text);
        Assert.True(LevelManager.HasLevelCompleted(3));
        Assert.Equal(4, LevelManager.GetCurrentLevel());
        Assert.True(LevelManager.HasLevelUnlocked(4));

        Tap("NextLevel"); // still growing: ignored
        Host.StepSeconds(1f);
        Assert.Equal("Level_06", Host.ActiveScene);
        Assert.Equal("5", end.textTotalCoin.text);
        Tap("NextLevel");
        Host.StepSeconds(1f);
        Assert.Equal("Level_07", Host.ActiveScene);
        Assert.Equal(5, CurrencyManager.GetBalance());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ReplayPlaysTheLevelAgainAndTheLastLevelOffersLevelOne()
    {
        Play(30);
        Shots(6, "Wood");
        Host.StepSeconds(1f);
        Assert.False(Tap("NextLevel"));
        Assert.False(Tap("ReplaySuccess"));
        Assert.True(Host.Find("EndTips").activeSelf);
        Tap("ReplayEnd");
        Host.StepSeconds(1f);
        Assert.Equal("Level_00", Host.ActiveScene);
        Assert.Equal(1, LevelManager.GetCurrentLevel());

        Shots(6, "Wood");
        Host.StepSeconds(1f);
        // Winning level 1 already advanced the current level to 2, so ReplaySuccess must set it
        // back to 1.
        Assert.Equal(2, LevelManager.GetCurrentLevel());
        Tap("ReplaySuccess");
        Host.StepSeconds(1f);
        Assert.Equal(1, LevelManager.GetCurrentLevel());
        Assert.Null(Shown("DialogLevelEnd"));
        Assert.True(BaseLevel.HasGameStarted());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NextLevelAfterAFailCostsCoinsUnlessTheNextIsUnlocked()
    {
        Play(3);
        // Two shots, with the second hitting the first arrow, fail the level and open the end
        // dialog.
        Shots(2, "Arrow_0");
        Host.StepSeconds(1f);
        Tap("NextLevelCostCoin");
        Host.Step(2);
        Assert.True(Shown("DialogLevelCoinShortage").IsShowing());
        Assert.Equal("Level_06", Host.ActiveScene);

        // With 25 coins the skip succeeds and leaves 5, so skipping to a locked level costs 20.
        CurrencyManager.CreditBalance(25);
        Tap("NextLevelCostCoin");
        Host.StepSeconds(1f);
        Assert.Equal("Level_07", Host.ActiveScene);
        Assert.Equal(5, CurrencyManager.GetBalance());
        Assert.Equal(4, LevelManager.GetCurrentLevel());
        Assert.True(LevelManager.HasLevelUnlocked(4));

        // After failing level 1, the skip leaves the balance at 5: level 2 is already unlocked, so
        // nothing is charged.
        Play(1);
        Shots(2, "Arrow_0");
        Host.StepSeconds(1f);
        Tap("NextLevelCostCoin");
        Host.StepSeconds(1f);
        Assert.Equal("Level_03", Host.ActiveScene);
        Assert.Equal(5, CurrencyManager.GetBalance());
    }

    [Fact]
    public void InterstitialShowsOnceThePlayCountReachesTheCloudFrequency()
    {
        Play(1);
        // Starts one play short of the cloud interval; the interstitial is expected only on the
        // second win, which resets the count.
        LevelManager.SetPlayCount(CloudControlManager.GetLevelADInterval() - 1);
        Shots(6, "Wood");
        Host.StepSeconds(1f);
        Assert.Equal(7, LevelManager.GetPlayCount());
        Assert.DoesNotContain(Host.Log, l => l.Contains("onInterstitialEventListener:onADOpened"));

        Tap("ReplaySuccess");
        Host.StepSeconds(1f);
        Shots(6, "Wood");
        Host.StepSeconds(1f);
        Assert.Contains(Host.Log, l => l.Contains("onInterstitialEventListener:onADOpened"));
        Assert.Equal(0, LevelManager.GetPlayCount());
    }

    [Fact]
    public void RescueVideoPutsTheArrowBackAndPlayGoesOnOnce()
    {
        Play(1);
        // Six shots, the last hitting Arrow_0, fail the level with enough arrows fired to get a
        // rescue offer, and time stops at scale 0.
        Shots(6, "Arrow_0");
        Assert.True(Shown("DialogLevelRescue").IsShowing());
        Assert.Equal(0f, Time.timeScale);

        Tap("Watch");
        Host.StepSeconds(2f);
        Assert.Null(Shown("DialogLevelRescue"));
        Assert.True(BaseLevel.HasGameStarted());
        Assert.Equal(1f, Time.timeScale);
        // Watching the video puts Arrow_5, the shot that failed, back at the generator and charges
        // no coins.
        Assert.Equal(new Vector3(0, -3, 0), Host.Find("Arrow_5").transform.position);
        Assert.Equal(0, CurrencyManager.GetBalance());

        Host.Click(new Vector2(360, 400));
        Host.Step(2);
        // A second failure goes straight to the fail dialog, so the rescue is offered only once
        // per play.
        Host.Contact(Host.Find("Arrow_5"), Host.Find("Arrow_1"));
        Host.StepSeconds(2f);
        Assert.Null(Shown("DialogLevelRescue"));
        Assert.True(Failed());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RescueNeedsEnoughArrowsAndEndsInTheFailDialogByTimeoutOrNo()
    {
        Play(1);
        Shots(CloudControlManager.GetLevelContinueCount() - 1, "Arrow_0");
        Assert.Null(Shown("DialogLevelRescue"));
        Assert.True(Failed());

        Play(1);
        Shots(6, "Arrow_0");
        DialogLevelRescue rescue = (DialogLevelRescue)Shown("DialogLevelRescue");
        // The countdown runs while time scale is 0; its bar is near half full after 2.5 s, and by
        // 5.5 s the dialog has closed into the fail dialog.
        Host.StepSeconds(2.5f);
        Assert.InRange(rescue.progressImage.fillAmount, 0.4f, 0.6f);
        Assert.False(Failed());
        Host.StepSeconds(3f);
        Assert.Null(Shown("DialogLevelRescue"));
        Assert.True(Failed());

        Play(1);
        Shots(6, "Arrow_0");
        Tap("No");
        Host.Step(2);
        Assert.Null(Shown("DialogLevelRescue"));
        Assert.True(Failed());
    }

    [Fact]
    public void PauseStopsTimeResumeRestoresItAndBackLeaves()
    {
        Play(1);
        // A scale other than 1 shows that Resume restores the scale that was set before pausing,
        // not just 1.
        Time.timeScale = 0.5f;
        Tap("Pause");
        Assert.True(Shown("DialogPause").IsShowing());
        Assert.Equal(0f, Time.timeScale);
        Tap("Resume");
        Host.Step(2);
        Assert.Null(Shown("DialogPause"));
        Assert.Equal(0.5f, Time.timeScale);

        Host.PressKey(KeyCode.Escape);
        Host.Step(2);
        Assert.True(Shown("DialogPause").IsShowing());
        Tap("Back");
        Host.StepSeconds(1f);
        Assert.Equal("Home", Host.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GuideStaysUntilTappedAndIsThenSavedAsSeen()
    {
        LevelManager.SetLevelGuideShown(false);
        Play(1);
        Dialog guide = Shown("DialogLevelGuide");
        Assert.True(guide.IsShowing());
        Host.PressKey(KeyCode.Escape);
        Host.Step(2);
        Assert.True(guide.IsShowing());

        Tap("GuideTap");
        Host.Step(2);
        Assert.Null(Shown("DialogLevelGuide"));
        // Reloading PlayerPrefs shows that the seen flag was saved, and the next play skips the
        // guide.
        Host.ReloadPlayerPrefs();
        Assert.True(LevelManager.HasLevelGuideShown());
        Play(1);
        Assert.Null(Shown("DialogLevelGuide"));
    }

    [Fact]
    public void CoinShortageWatchFollowsTheVideoAndShopOpensTheCoinShop()
    {
        Play(3);
        Shots(2, "Arrow_0");
        Host.StepSeconds(1f);
        Tap("NextLevelCostCoin");
        Host.Step(2);
        // After WatchAD the reward is credited within a frame and WatchAD stays disabled for a few
        // frames; Shop then swaps the shortage dialog for the coin shop.
        Assert.True(Tap("WatchAD"));
        Tap("NextLevelCostCoin");
        Host.Step(1);
        Assert.False(Host.Find("WatchAD").GetComponent<Button>().interactable);
        Assert.Equal(Global.COIN_AD_REWARD, CurrencyManager.GetBalance());
        Host.Step(3);
        Assert.True(Host.Find("WatchAD").GetComponent<Button>().interactable);

        Assert.True(Tap("Shop"));
        Host.Step(2);
        Assert.Null(Shown("DialogLevelCoinShortage"));
        Assert.True(DialogShopCoin.isShowing());
        Assert.Empty(Host.Exceptions);
    }
}
