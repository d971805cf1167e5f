using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads sceneName on a click, first setting Time.timeScale back to 1 so that a paused time scale
/// does not carry into the new scene.
/// </summary>
public class BtnLoadScene : BtnBase {

    public  string sceneName;

    public override void OnButtonClick()
    {
        base.OnButtonClick();

        Time.timeScale = 1;

        SceneManagerExt.LoadScene(sceneName);
    }
}
