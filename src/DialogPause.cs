/*
 * A pause dialog that freezes the game. Show saves Time.timeScale and sets it to 0, and Close
 * restores the saved value. The dialog can also leave the level.
 */
using UnityEngine;

public class DialogPause : Dialog
{
    private float timeScale;

    public override void Show()
    {
        base.Show();
        timeScale = Time.timeScale;
        Time.timeScale = 0;
    }

    public override void Close()
    {
        base.Close();
        Time.timeScale = timeScale;
    }

    protected override void OnBackPressed()
    {
        back();
    }

    public void back()
    {
        // Logs the level exit before going back to the previous scene.
        StatisticsUtils.ExitLevel(LevelManager.GetCurrentLevel());
        LevelSceneRecord.BackToLastScene();
    }

    public void ResumeLevel()
    {
        var levelName = StatisticsUtils.GetLevelName(LevelManager.GetCurrentLevel());
        FBStatisticsUtils.ClickEvent("continue", levelName);
        Close();
    }

    public static void ShowDialog()
    {
        var dialog = DialogController.instance.GetDialog(DialogType.PAUSE);
        // Blocks a second Show, which would overwrite the saved timeScale with 0 and leave the
        // game frozen after Close.
        if (dialog.IsShowing())
        {
            return;
        }

        dialog.Show();
        var currentLevelName = StatisticsUtils.GetLevelName(LevelManager.GetCurrentLevel());
        FBStatisticsUtils.ClickEvent("stop", currentLevelName);
    }
}
