/*
 * Settings screen that hides the restore control on every platform except iPhone. Escape or Back
 * returns Home, and aboutUs loads the AboutUs scene.
 */
using UnityEngine;

public class Setting : MonoBehaviour
{
	public GameObject restore;
	void Awake()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			restore.SetActive(false);
		}
	}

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
    public void aboutUs()
    {
        SceneManagerExt.LoadScene("AboutUs");
    }
}
