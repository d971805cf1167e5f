/*
 * Mode menu where Escape or Back returns Home. The archery choice opens level selection with this
 * scene recorded as the place to return to.
 */
using UnityEngine;

public class ModeSelect : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            back();
        }
    }
    public void back()
    {
        SceneManagerExt.LoadScene("Home");
    }

    public void archery() {
        LevelChoose.StartSceneFrom("ModeSelect");
    }

}
