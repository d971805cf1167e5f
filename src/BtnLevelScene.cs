/*
 * Starts the chosen level, and SetLevel and SetFromScene must be called first. A click resets the
 * time scale, records statistics, stores the new current level, pushes the source scene onto
 * LevelSceneRecord's stack and loads the level's scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnLevelScene : BtnBase {

    private string fromScene;
    private int level;

    public override void OnButtonClick()
    {
        base.OnButtonClick();

        Time.timeScale = 1;
        StatisticsUtils.StartLevel(level);
        // Runs before SetCurrentLevel, so GetCurrentLevel still returns the level being left.
        FBStatisticsUtils.ChangeLevel(LevelManager.GetCurrentLevel(), level);

        LevelManager.IncreasePlayCount();
        LevelManager.SetCurrentLevel(level);

        LevelSceneRecord.AddToStack(fromScene);

        string scene = LevelManager.GetLevelScence(level);

        SceneManagerExt.LoadScene(scene);
    }

    public void SetLevel(int level)
    {
        this.level = level;
    }

    public void SetFromScene(string fromScene)
    {
        this.fromScene = fromScene;
    }
}
