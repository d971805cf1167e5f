/*
 * A level-select button that records the level given through SetLevel as the current level and
 * loads that level's scene.
 */
using Archery;
using UnityEngine;
using UnityEngine.UI;

public class BtnWithLevel : BtnBase
{
    private int level;

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        // Restores normal time in case a pause left Time.timeScale at 0.
        Time.timeScale = 1;

        LevelManager.SetCurrentLevel(level);
        var scene = LevelManager.GetLevelScence(level);
        SceneManagerExt.LoadScene(scene);
    }

    public void SetLevel(int level)
    {
        this.level = level;
    }
}
