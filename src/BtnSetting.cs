/*
 * Logs a settings click under fromPage, then loads the Setting scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSetting : BtnBase
{
    public string fromPage;

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        FBStatisticsUtils.ClickEvent("setting", fromPage);
        SceneManagerExt.LoadScene("Setting");
    }
}
