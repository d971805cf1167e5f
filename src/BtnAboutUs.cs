/*
 * On a click, plays the base click sound and then loads the AboutUs scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnAboutUs : BtnBase {

    public override void OnButtonClick()
    {
        base.OnButtonClick();

        SceneManagerExt.LoadScene("AboutUs");
    }
}
