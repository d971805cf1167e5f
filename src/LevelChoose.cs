/*
 * Level selection screen that remembers which scene opened it. Back or Escape returns to that
 * scene, or to Home when none was recorded.
 */
using UnityEngine;

public class LevelChoose : MonoBehaviour
{
    /// <summary>
    /// This field is static, so it survives the scene load that StartSceneFrom triggers.
    /// </summary>
    private static string fromScene;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
		{
			back();
		}

    }
    public void back()
    {
        if (fromScene != null)
        {
            SceneManagerExt.LoadScene(fromScene);
        }
        else
        {
            Debug.Log("fromScene is null,return back to Home");
            SceneManagerExt.LoadScene("Home");
        }
    }


    public static void StartSceneFrom(string scene)
    {
        fromScene = scene;
        SceneManagerExt.LoadScene("LevelChoose");
    }
}
