using UnityEngine;
using UnityEngine.UI;

public class AboutUs : MonoBehaviour {
    public Text textVersion;
    
	// Use this for initialization
	void Start () {
        // For example, version 1.2 shows as V1.2.
        textVersion.text = "V" + Application.version;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // On Android, Unity reports the back button as KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            back();
        }
	}

    public void back()
    {
        SceneManagerExt.LoadScene("Setting");
    }
}
