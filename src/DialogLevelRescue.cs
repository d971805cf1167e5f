/*
 * Offers the player a rescue. Once the entry animation has run, a progress image drains from full
 * to empty over countDown seconds and then closes the dialog. WatchAD starts a rewarded video and
 * freezes the countdown, while NoWatch closes at once. Close publishes a declined rescue unless
 * LevelRescueHelper reports a rescue click, and logs 'other' when neither button has logged a
 * choice.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DialogLevelRescue : ScaleAnimDialog
{
    public Image progressImage;

    public float countDown;

    private bool hasStatisticsLogged;
    private Tweener tweener;

    /// <summary>
    /// Lets CloseRescueDialog reach the live dialog. It is set in Awake and cleared in OnDestroy.
    /// </summary>
    private static DialogLevelRescue sInstance;

    private void Awake()
    {
        sInstance = this;
    }

    private void OnDestroy()
    {
        sInstance = null;
        // Killing the tween keeps its OnComplete from calling Close on a destroyed dialog.
        if (tweener != null)
        {
            tweener.Kill();
        }
    }

    public override void Show()
    {
        base.Show();
        // The countdown waits animDuration, so the bar starts draining only after the panel has
        // scaled in.
        StartCoroutine(CountDown(animDuration));
    }

    public void WatchAD()
    {
        LevelRescueHelper.OnRescueClick();
        VideoRewardManager.instance.showRewardVideo();
        FBStatisticsUtils.PopupContinue(StatisticsUtils.GetCurrentLevelName(), "continue");
        hasStatisticsLogged = true;
        // A countdown that has not started yet never starts.
        StopAllCoroutines();
        if (tweener != null)
        {
            // Pausing keeps the tween from completing, so the dialog is not closed while the video
            // plays.
            tweener.Pause();
        }
    }

    public void NoWatch()
    {
        FBStatisticsUtils.PopupContinue(StatisticsUtils.GetCurrentLevelName(), "no");
        hasStatisticsLogged = true;
        Close();
    }

    public override void Close()
    {
        if (!IsShowing())
        {
            return;
        }

        base.Close();
        // For example, when the bar runs out with no click, this publishes GAME_RESCUE with false
        // and the check below logs 'other'.
        if (!LevelRescueHelper.IsRescueClicked())
        {
            EventService.Instance.GetEvent<Archery.GameEvent.GAME_RESCUE>().Publish(false);
        }

        if (!hasStatisticsLogged)
        {
            FBStatisticsUtils.PopupContinue(StatisticsUtils.GetCurrentLevelName(), "other");
        }
    }

    public static void CloseRescueDialog()
    {
        if (sInstance != null)
        {
            sInstance.Close();
        }
    }

    private IEnumerator CountDown(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        // The getter always returns 1, so the fill runs linearly from 1 to 0 over countDown
        // seconds regardless of timeScale.
        tweener = DOTween.To(() => 1.0f, (progress) => progressImage.fillAmount = progress, 0.0f, countDown);
        tweener.SetUpdate(true);
        tweener.SetEase(Ease.Linear);
        tweener.OnComplete(() => { Close(); });
    }
}
