/*
 * Plays background music and sound effects through one persistent GameObject that the static
 * constructor builds on first use of the class. That object gets two AudioSources: one looped
 * source for music and one for one-shot effects. All clips are loaded from Resources under
 * "Musics/". The sound and music switches start from the values stored by DataManager and are
 * saved back through it whenever the player changes them. Every play method returns early when its
 * switch is off.
 */
using UnityEngine;
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    /// <summary>
    /// Order matters: both AudioSources must exist before loadBGM, which assigns the clip to
    /// bgAudio.
    /// </summary>
    static SoundManager(){
        GameObject objSoundManager = new GameObject("SoundManager");
        GameObject.DontDestroyOnLoad (objSoundManager);
        instance = objSoundManager.AddComponent<SoundManager>();
        instance.oneShotAudio = objSoundManager.AddComponent<AudioSource>();
        instance.bgAudio = objSoundManager.AddComponent<AudioSource>();
        loadBGM("Musics/bgm");
        // Each Resources.Load result is cast with as, so a missing asset or one that is not an
        // AudioClip leaves the field null.
        instance.click = (Resources.Load("Musics/button") as AudioClip);

        instance.fail = (Resources.Load("Musics/fail") as AudioClip);
        instance.win = (Resources.Load("Musics/win") as AudioClip);
        instance.coinAdd = (Resources.Load("Musics/coin_add") as AudioClip);
        instance.wood = (Resources.Load("Musics/wood") as AudioClip);

        loadBalloonSound("Musics/balloon_explode");
        loadArrowSound("Musics/arrow");

        instance.soundOn = DataManager.getSound();
        instance.musicOn = DataManager.getMusic();
    }


    //for ordinary sound effect
    private AudioSource oneShotAudio;

    //for background music
    private AudioSource bgAudio;

    //bg music
    private AudioClip bg;

    //click sound
    private AudioClip click;

    //balloon sound
    private AudioClip balloonExplode;

    //arrow sound
    private AudioClip arrow;

    private AudioClip fail;
    private AudioClip win;


    //bonus change
    private AudioClip coinAdd;

    private AudioClip wood;


    //sound on
    private bool soundOn;

    //music on
    private bool musicOn;


    //当玩家点击不触发声效按钮时的回调
    public void updateSound(bool on){
        DataManager.setSound (on);
        this.soundOn = on;
    }

    //当玩家点击不播放背景音乐按钮时的回调
    public void updateMusic(bool on){
        DataManager.setMusic (on);
        this.musicOn = on;
        // Applies the new setting at once: turning music on starts the track, turning it off stops
        // it.
        this.playBgMusic ();
    }

    public bool isSoundOn(){
        return soundOn;
    }

    public bool isMusicOn(){
        return musicOn;
    }

    //播放背景音乐
    public void playBgMusic(){
        // Stopping first means a second call restarts the track from the beginning instead of
        // continuing it.
        bgAudio.Stop ();
        if(!musicOn){
            return;
        }
        bgAudio.Play ();
    }

    public void stopBGM(){
        bgAudio.Stop();
    }

    public void PauseBGM(){
        // With music off, pause and resume do nothing, so the stopped track is not brought back.
        if(!musicOn){
            return;
        }
        bgAudio.Pause();
    }

    public void ResumeBGM(){
        if(!musicOn){
            return;
        }
        bgAudio.UnPause();
    }

    //点击音效
    public void playClick(){
        if(!soundOn){
            return;
        }
        // PlayOneShot lets several effects overlap on the same source without cutting each other
        // off.
        oneShotAudio.PlayOneShot (click);
    }

    //射箭音效
    public void playArrowSound(){
        if(!soundOn){
            return;
        }
        oneShotAudio.PlayOneShot (arrow);
    }

    //点中气球音效
    public void playBalloonExplode(){
        if(!soundOn){
            return;
        }
        oneShotAudio.PlayOneShot (balloonExplode);
    }

    public void playWoodSound(){
        if(!soundOn){
            return;
        }
        oneShotAudio.PlayOneShot(wood);
    }

    //游戏结束音效
    public void playWin(){
        if(!soundOn){
            return;
        }
        oneShotAudio.PlayOneShot (win);
    }

    public void playFail()
    {
        if (!soundOn)
        {
            return;
        }
        oneShotAudio.PlayOneShot(fail);
    }

    //金币数量增加
    public void playCoinAdd(){
        if(!soundOn){
            return;
        }
        oneShotAudio.PlayOneShot (coinAdd);
    }

    //loading music can be run in awake method
    //background music
    public static void loadBGM(string path){
        // Looping is set here, so any clip loaded through this method repeats.
        instance.bg = (Resources.Load (path) as AudioClip);
        instance.bgAudio.clip = instance.bg;
        instance.bgAudio.loop = true;
    }

    //bow sound
    public static void loadArrowSound(string path){
        instance.arrow = (Resources.Load(path) as AudioClip);
    }

    //balloon sound
    public static void loadBalloonSound(string path){
        instance.balloonExplode = (Resources.Load(path) as AudioClip);
    }
}
