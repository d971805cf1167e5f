/*
 * Logs a "fun_time" click event, then loads the LevelDailyReward scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnDailyReward : BtnBase {

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        FBStatisticsUtils.ClickEvent("fun_time");
        SceneManagerExt.LoadScene("LevelDailyReward");
    }
}
