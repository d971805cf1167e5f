/*
 * Shows a level's result once SetResult has stored the outcome, the coins won and the arrows
 * fired. Start picks which buttons and texts are visible, records progress on success, animates
 * the coin total and schedules an interstitial ad. The buttons then replay the level, restart from
 * level one or move on, paying coins when the next level is still locked. Each frame, Update
 * refreshes the video button from reward readiness, and a balance-change subscription held from
 * Awake to OnDestroy keeps the coin text current.
 */
using Archery;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DialogLevelEnd : ScaleAnimDialog
{
    public Text textLevelName;
    public Text textLevelFailed;
    public Text textLevelSuccessful;
    public Button btnReplayFail;
    public Button btnReplaySuccess;
    public Button btnNextLevel;
    public Button btnNextLevelCostCoin;

    public Text textTotalCoin;
    public Image costCoinTips;
    public Button btnVideo;
    public Text textADCoin;
    public Button btnRate;
    public Button btnShare;
    public Button btnMute;

    public Text textEndTips;
    public Button btnReplayEnd;

    private bool isSuccessful;
    private int currentLevel;
    private int winCoins;
    private int arrowFiredCount;

    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the static event does not keep calling
        // into a destroyed dialog.
        CurrencyManager.onBalanceChanged += onBalanceChanged;
    }

    private void OnDestroy()
    {
        CurrencyManager.onBalanceChanged -= onBalanceChanged;
    }

    private void onBalanceChanged()
    {
        textTotalCoin.text = CurrencyManager.GetBalance() + string.Empty;
    }

    protected override void Start()
    {
        base.Start();

        // currentLevel keeps the level just played. The success branch below moves LevelManager on
        // to the next level but leaves this field alone, and replay and GoToNextLevel rely on
        // that.
        currentLevel = LevelManager.GetCurrentLevel();
        textLevelName.text = LevelManager.GetLevelName(currentLevel);
        Utils.SetActive(textLevelFailed, !isSuccessful);
        Utils.SetActive(textLevelSuccessful, isSuccessful);
        Utils.SetActive(btnReplayFail, !isSuccessful);
        Utils.SetActive(btnReplaySuccess, isSuccessful);

        // With a next level, success shows the free next button and failure shows the coin-cost
        // next button, whose tip appears only while that level is still locked. Without a next
        // level, all next-level controls are hidden.
        var hasNextLevel = LevelManager.HasMoreLevel(currentLevel + 1);
        if (hasNextLevel)
        {
            Utils.SetActive(btnNextLevel, isSuccessful);
            Utils.SetActive(btnNextLevelCostCoin, !isSuccessful);
            if (!LevelManager.HasLevelUnlocked(currentLevel + 1))
            {
                Utils.SetActive(costCoinTips, !isSuccessful);
            }
            else
            {
                Utils.SetActive(costCoinTips, false);
            }

            Utils.SetActive(textEndTips, false);
            Utils.SetActive(btnReplayEnd, false);
        }
        else
        {
            Utils.SetActive(btnNextLevel, false);
            Utils.SetActive(btnNextLevelCostCoin, false);
            Utils.SetActive(costCoinTips, false);
        }

        // Clearing the last level swaps the success replay button for the end tip and the
        // replay-from-start button.
        if (isSuccessful && !hasNextLevel)
        {
            Utils.SetActive(textEndTips, true);
            Utils.SetActive(btnReplayEnd, true);
            Utils.SetActive(btnReplaySuccess, false);
        }
        else
        {
            Utils.SetActive(textEndTips, false);
            Utils.SetActive(btnReplayEnd, false);
            Utils.SetActive(btnReplaySuccess, isSuccessful);
        }

        // winCoins is treated as already included in the balance. With a balance of 150 and
        // winCoins of 30, the text starts at 120 and WinCoinsAnim later counts it up to 150.
        var totalCoin = CurrencyManager.GetBalance() - winCoins;
        textTotalCoin.text = totalCoin.ToString();

        // Marks the level done and unlocks and selects the next one, so progress is kept however
        // the player leaves the dialog.
        if (isSuccessful)
        {
            LevelManager.AddCompletedLevel(currentLevel);
            LevelManager.SetCurrentLevel(currentLevel + 1);
            LevelManager.SetUnlockedLevel(currentLevel + 1);

            if (!hasNextLevel)
            {
                Utils.SetActive(textEndTips, true);
                Utils.SetActive(btnReplayEnd, true);
                Utils.SetActive(btnReplaySuccess, false);
            }
        }

        // With nothing won, no count-up runs and the text stays at the balance.
        if (winCoins > 0)
        {
            StartCoroutine(WinCoinsAnim(totalCoin));
        }

        StatisticsUtils.EndLevel(currentLevel, isSuccessful, arrowFiredCount);
        // Every button on this dialog reports its clicks under page_success or page_failed.
        var pageName = GetPageName();
        BtnVideo.SetFrom(btnVideo, pageName);
        BtnRate.SetFromPage(btnRate, pageName);
        BtnShare.SetFromPage(btnShare, pageName);
        BtnMute.SetFromPage(btnMute, pageName);
        StartCoroutine(ShowAD(Global.SHOW_AD_DELAY));
    }

    protected override void Update()
    {
        base.Update();
        // Polled every frame, so the coin hint, the button's animator, its sprite and its
        // interactable state all follow reward readiness.
        var isRewardVideoReady = VideoRewardManager.instance.isRewardVideoReady();
        Utils.SetActive(textADCoin, isRewardVideoReady);
        Utils.SetAnimatorActive(btnVideo.gameObject, isRewardVideoReady);
        BtnVideo.UpdateVideoButton(btnVideo, isRewardVideoReady);
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Escape leaves for the previous scene instead of only closing the dialog.
    /// </summary>
    protected override void OnBackPressed()
    {
        back();
    }

    /// <summary>
    /// Must be called before Start runs, because Start reads all three values.
    /// </summary>
    public void SetResult(bool isSuccessful, int winCoins, int arrowFiredCount)
    {
        this.isSuccessful = isSuccessful;
        this.winCoins = winCoins;
        this.arrowFiredCount = arrowFiredCount;
    }

    public void back()
    {
        LevelSceneRecord.BackToLastScene();
    }

    public void replay()
    {
        // Clicks during the entry animation are ignored, here as well as in ReplayFirstLevel and
        // nextLevel.
        if (IsDialogAnimating)
        {
            return;
        }

        Debug.Log("ReplayLevel:" + currentLevel);
        StatisticsUtils.StartLevel(currentLevel);
        // Each replay or level change raises the play count that ShowAD compares with the ad
        // interval.
        LevelManager.IncreasePlayCount();
        var levelName = StatisticsUtils.GetLevelName(currentLevel);
        if (isSuccessful)
        {
            FBStatisticsUtils.ClickEvent("restart_success", levelName);
        }
        else
        {
            FBStatisticsUtils.ClickEvent("restart", levelName);
        }
        LevelManager.SetCurrentLevel(currentLevel);

        var scene = LevelManager.GetLevelScence(currentLevel);
        SceneManagerExt.LoadScene(scene);
    }

    public void ReplayFirstLevel()
    {
        if (IsDialogAnimating)
        {
            return;
        }

        Debug.Log("ReplayFirstLevel:" + currentLevel);
        var firstLevel = 1;
        StatisticsUtils.StartLevel(firstLevel);
        LevelManager.IncreasePlayCount();
        var levelName = StatisticsUtils.GetLevelName(firstLevel);
        FBStatisticsUtils.ClickEvent("restart_success", levelName);
        LevelManager.SetCurrentLevel(firstLevel);

        var scene = LevelManager.GetLevelScence(firstLevel);
        SceneManagerExt.LoadScene(scene);
    }

    public void nextLevel()
    {
        if (IsDialogAnimating)
        {
            return;
        }

        var levelName = StatisticsUtils.GetLevelName(currentLevel);
        // The next level is entered for free when the current one was just won or the next is
        // already unlocked. Otherwise Global.COIN_LEVEL_COST is debited. If the balance falls
        // short, the skip is logged with 0 and the coin shortage dialog opens instead.
        if (isSuccessful || LevelManager.HasLevelUnlocked(currentLevel + 1))
        {
            GoToNextLevel();
        }
        else if (CurrencyManager.DebitBalance(Global.COIN_LEVEL_COST))
        {
            var itemName = StatisticsUtils.GetSkipLevelName(currentLevel);
            StatisticsUtils.Buy(itemName, Global.COIN_LEVEL_COST);
            FBStatisticsUtils.SkipLevel(levelName, Global.COIN_LEVEL_COST);
            LevelManager.UnlockNextLevel();
            GoToNextLevel();
        }
        else
        {
            FBStatisticsUtils.SkipLevel(levelName, 0);
            DialogController.instance.ShowDialog(DialogType.LEVEL_COIN_SHORTAGE);
        }
    }

    private void GoToNextLevel()
    {
        var nextLevel = currentLevel + 1;
        StatisticsUtils.StartLevel(nextLevel);
        // The next_level event is tagged with the level just finished, not with the level being
        // loaded.
        var levelName = StatisticsUtils.GetLevelName(currentLevel);
        FBStatisticsUtils.ClickEvent("next_level", levelName);

        LevelManager.IncreasePlayCount();
        LevelManager.SetCurrentLevel(nextLevel);
        var scene = LevelManager.GetLevelScence(nextLevel);
        SceneManagerExt.LoadScene(scene);
    }

    private IEnumerator WinCoinsAnim(int totalCoin)
    {
        // Waits out the entry animation in real time, so the count-up is seen after the panel has
        // grown.
        yield return new WaitForSecondsRealtime(animDuration);

        var endCoin = totalCoin + winCoins;
        // The getter returns the captured starting total, and the int tween writes each step into
        // the text over 0.3 seconds regardless of timeScale.
        DOTween.To(() => totalCoin, (txt) =>
        {
            textTotalCoin.text = txt.ToString();
        }, endCoin, 0.3f).SetUpdate(true);

        SoundManager.instance.playCoinAdd();
    }

    public void ShopCoin()
    {
        DialogShopCoin.ShowDialog(GetPageName());
    }

    private string GetPageName()
    {
        if (isSuccessful)
        {
            return "page_success";
        }
        else
        {
            return "page_failed";
        }
    }

    private IEnumerator ShowAD(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (CloudControlManager.IsLevelADEnable() == false)
        {
            yield break;
        }

        var playCount = LevelManager.GetPlayCount();
        // For example, with an interval of 3, play counts 0 to 2 skip the ad and counts of 3 or
        // more try to show one.
        if (playCount < CloudControlManager.GetLevelADInterval())
        {
            yield break;
        }

        // The play count resets only when an interstitial was actually shown, so after a failed
        // attempt the next level end tries again.
        var didShowAD = Ads.instance.showInterstitial();
        if (didShowAD)
        {
            SoundManager.instance.PauseBGM();
            LevelManager.SetPlayCount(0);
        }
    }
}
