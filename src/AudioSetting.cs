/*
 * Runs an audio settings screen in which each button cycles through a fixed set of sounds. Every
 * press increments that button's counter and takes the remainder by the number of choices. It then
 * loads the matching resource through SoundManager, relabels the button and plays the new sound as
 * a preview. Arrow and balloon sounds have three choices each, and background music has six. The
 * Escape key or back() returns to the Home scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Archery;
using DG.Tweening;

public class AudioSetting : MonoBehaviour {

    public Button btnArrow;
    public Button btnBalloon;
    public Button btnBGM;

   
    /// <summary>
    /// These are press counters, and only their remainder is used, so the counters are never reset.
    /// The labels set in Start show default, so the first press selects choice 1.
    /// </summary>
    int arrowIndex = 0;
    int balloonIndex = 0;
    int BGMIndex = 0;

	// Use this for initialization
	void Start () {
        Utils.setButtonText(btnArrow, "Arrow:default");
        Utils.setButtonText(btnBalloon, "Balloon:default");
        Utils.setButtonText(btnBGM, "BGM:default");
       
	}
	
	// Update is called once per frame
	void Update ()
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

    public void switchArrowSound()
    {
        Debug.Log("switchArrowSound");

        arrowIndex++;
        // A remainder of 0 falls through to the default branch. Presses 1, 2 and 3 give arrow1,
        // arrow2 and then the default arrow sound again.
        int nIndex = arrowIndex % 3;
        switch (nIndex)
        {
            case 1:
                SoundManager.loadArrowSound("Musics/arrow1");
                Utils.setButtonText(btnArrow, "Arrow:1");
                break;
            case 2:
                SoundManager.loadArrowSound("Musics/arrow2");
                Utils.setButtonText(btnArrow, "Arrow:2");
                break;

            default:
                SoundManager.loadArrowSound("Musics/arrow");
                Utils.setButtonText(btnArrow, "Arrow:default");
                break;
        }
        SoundManager.instance.playArrowSound();
    }

    public void switchBalloonSound()
    {
        Debug.Log("switchBalloonSound");

        balloonIndex++;
        int nIndex = balloonIndex % 3;
        switch (nIndex)
        {
            case 1:
                SoundManager.loadBalloonSound("Musics/balloon1");
                Utils.setButtonText(btnBalloon, "Balloon:1");
                break;
            case 2:
                SoundManager.loadBalloonSound("Musics/balloon2");
                Utils.setButtonText(btnBalloon, "Balloon:2");
                break;

            default:
                SoundManager.loadBalloonSound("Musics/balloon_explode");
                Utils.setButtonText(btnBalloon, "Balloon:default");
                break;
        }
        SoundManager.instance.playBalloonExplode();
        
    }

    public void switchBGM()
    {
        Debug.Log("switchBGM");
        // The current track is stopped before another is loaded. playBgMusic at the end then
        // starts the newly loaded track.
        SoundManager.instance.stopBGM();

        BGMIndex++;
        // Presses 1 to 5 pick bgm1 to bgm5. The sixth press gives 6 % 6 = 0 and returns to the
        // default track.
        int nIndex = BGMIndex % 6;
        switch (nIndex)
        {
            case 1:
                SoundManager.loadBGM("Musics/bgm1");
                Utils.setButtonText(btnBGM, "BGM:1");
                break;
            case 2:
                SoundManager.loadBGM("Musics/bgm2");
                Utils.setButtonText(btnBGM, "BGM:2");
                break;
            case 3:
                SoundManager.loadBGM("Musics/bgm3");
                Utils.setButtonText(btnBGM, "BGM:3");
                break;
            case 4:
                SoundManager.loadBGM("Musics/bgm4");
                Utils.setButtonText(btnBGM, "BGM:4");
                break;
            case 5:
                SoundManager.loadBGM("Musics/bgm5");
                Utils.setButtonText(btnBGM, "BGM:5");
                break;

            default:
                SoundManager.loadBGM("Musics/bgm");
                Utils.setButtonText(btnBGM, "BGM:default");
                break;
        }

        SoundManager.instance.playBgMusic();
    }
}
