/*
 * Tests for saved level progress and the coin balance. Each test starts from the defaults: current
 * level 1, the UNLOCKED value and a zero balance. It writes through LevelManager or
 * CurrencyManager, then calls Host.ReloadPlayerPrefs, so the checks that follow read the values
 * back from storage rather than from memory.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProgressTests : WorldTest
{
    [Fact]
    public void LevelProgressIsSavedAndReadBackFromItsFile()
    {
        Assert.Equal(1, LevelManager.GetCurrentLevel());
        Assert.Equal(LevelManager.UNLOCKED, LevelManager.GetUnlockedLevel());

        LevelManager.SetCurrentLevel(5);
        LevelManager.SetUnlockedLevel(5);
        LevelManager.AddCompletedLevel(4);
        // The second add of level 4 is kept once: the saved string at the assert below is "4;",
        // one entry ending in a semicolon.
        LevelManager.AddCompletedLevel(4);

        Host.ReloadPlayerPrefs();
        Assert.Equal(5, LevelManager.GetCurrentLevel());
        Assert.Equal(5, LevelManager.GetUnlockedLevel());
        Assert.Equal("4;", PlayerPrefs.GetString(LevelManager.LEVEL_COMPLETED));
        Assert.True(LevelManager.HasLevelUnlocked(5));
        // The unlocked level itself counts as unlocked (5 is true) while the next one (6) is not.
        Assert.False(LevelManager.HasLevelUnlocked(6));
    }

    [Fact]
    public void UnlockingNeverGoesBackNorPastTheLastLevel()
    {
        LevelManager.SetUnlockedLevel(7);
        // A lower value does not lower progress, so 7 stays.
        LevelManager.SetUnlockedLevel(4);
        Assert.Equal(7, LevelManager.GetUnlockedLevel());

        LevelManager.UnlockAllLevel();
        LevelManager.UnlockNextLevel();
        // A current level past the last one falls back to 1, and UnlockNextLevel after
        // UnlockAllLevel stays at the total.
        LevelManager.SetCurrentLevel(LevelManager.GetTotalLevel() + 1);
        Assert.Equal(LevelManager.GetTotalLevel(), LevelManager.GetUnlockedLevel());
        Assert.Equal(1, LevelManager.GetCurrentLevel());
    }

    [Fact]
    public void CompletedSetRoundTripsThroughItsSavedForm()
    {
        HashSet<int> levels = new HashSet<int> { 3, 1, 7 };
        string saved = LevelManager.LevelSetToString(levels);
        // Compared as sets, so the order the levels are written in does not matter.
        Assert.Equal(levels, LevelManager.StringToLevelSet(saved));
        // An empty set is saved as an empty string.
        Assert.Equal(string.Empty, LevelManager.LevelSetToString(new HashSet<int>()));
    }

    [Fact]
    public void CoinBalanceCreditsDebitsAndRefusesAShortBalance()
    {
        int changes = 0;
        System.Action counter = () => changes++;
        CurrencyManager.onBalanceChanged += counter;
        try
        {
            CurrencyManager.CreditBalance(30);
            CurrencyManager.CreditBalance(5, "shop");
            Assert.True(CurrencyManager.DebitBalance(20));
            Assert.False(CurrencyManager.DebitBalance(16));
            Assert.Equal(15, CurrencyManager.GetBalance());
            // Three changes, not four: the refused debit of 16 against a balance of 15 raises no
            // event.
            Assert.Equal(3, changes);

            Host.ReloadPlayerPrefs();
            Assert.Equal(15, CurrencyManager.GetBalance());
        }
        finally
        {
            // The event is static, so the handler is removed even when an assert fails.
            CurrencyManager.onBalanceChanged -= counter;
        }
    }
}
