/*
 * Deletes all PlayerPrefs and also empties the completed-level set that LevelManager returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnClearAllData : BtnBase {

    public override void OnButtonClick()
    {
        base.OnButtonClick();

        PlayerPrefs.DeleteAll();
        LevelManager.GetCompletedLevelSet().Clear();

    }
}
