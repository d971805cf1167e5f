using UnityEngine;

/// <summary>
/// Both settings read as on when never set, and only a stored 1 counts as on. The setters don't
/// call PlayerPrefs.Save.
/// </summary>
public class DataManager
{
	//sound setting
	//true means can play sound
	private const string KEY_SOUND = "sound";
	public static void setSound(bool on){
		PlayerPrefs.SetInt (KEY_SOUND, on ? 1 : 0);	
	}

	public static bool getSound(){
		return (PlayerPrefs.GetInt (KEY_SOUND, 1) == 1) ? true : false;
	}

	//music setting
	//true means can play bg music
	private const string KEY_MUSIC = "music";
	public static void setMusic(bool on){
		PlayerPrefs.SetInt (KEY_MUSIC, on ? 1 : 0);
	}

	public static bool getMusic(){
		return (PlayerPrefs.GetInt (KEY_MUSIC, 1) == 1) ? true : false;
	}
}
