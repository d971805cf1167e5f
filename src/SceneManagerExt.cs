/*
 * Loads scenes behind a fade. A persistent overlay, instantiated once from the
 * "Prefabs/SceneEffect" prefab, carries this component and an Image. The static LoadScene
 * activates that overlay and fades the image in over half of animationTime. It then loads the
 * scene, fades out over the other half and deactivates the overlay. After each load, a persistent
 * game title object is shown, or hidden if the scene is in gameTitleIgnore.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneManagerExt : MonoBehaviour
{  
    /// <summary>
    /// Created on the first LoadScene and reused afterwards; DontDestroyOnLoad keeps it alive
    /// across scenes.
    /// </summary>
    private static GameObject overlay;
    private string[] gameTitleIgnore = { "Home", "Setting", "AboutUs", "ModeSelect", "LevelChoose"
            ,"AudioSetting","SpecialEffect"};
    
    public Image img;
    public float animationTime;
    private GameObject gameTitle;
    public static void LoadScene(string sceneName){
        // Resets the time scale before the fade starts, e.g. when leaving a paused scene.
        Time.timeScale = 1;
        if(overlay == null){
            overlay = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/SceneEffect"));
            GameObject.DontDestroyOnLoad(overlay);
        }
        overlay.SetActive(true);
        overlay.GetComponent<SceneManagerExt>().loadScene(sceneName);

        Debug.Log("LoadScene:" + sceneName);
    }
    
    void Start()
    {
    }

    private void loadScene(string sceneName){
        LoadScenceWithAnim(sceneName);
    }

    private void LoadScenceWithAnim(string sceneName){
               // With animationTime 1, the fade in and the fade out take 0.5 seconds each.
               float halfTime = animationTime / 2;
        Sequence sequence = AnimManager.FadeIn(img, halfTime);
        sequence.OnComplete(delegate{
            DoLoadScene(sceneName);
        });
    }

    private void DoLoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        checkGameTitle(sceneName);

        float halfTime = animationTime / 2;
        Sequence sequence = AnimManager.FadeOut(img, halfTime);
        sequence.OnComplete(delegate{
            gameObject.SetActive(false);
        });
    }

    IEnumerator DoCoroutineFade(string sceneName, float fadeLength)
    {
        //Starts as clear.
        float time = 0;
        Color c = img.color;
        c.a = 0;

        while (time < fadeLength)
        {
            time += Time.deltaTime;
            // InverseLerp(0, 1, x) is x clamped to 0..1, so alpha rises linearly; the second loop
            // uses InverseLerp(1, 0, x), which is 1 - x.
            c.a = Mathf.InverseLerp(0, 1, time / fadeLength);
            img.color = c;
            yield return null;
        }

        //Finish out as black
        c.a = 1;
        img.color = c;

        SceneManager.LoadScene(sceneName);
        checkGameTitle(sceneName);
        // Waits 0.1 seconds of unscaled time between loading and fading out.
        yield return new WaitForSecondsRealtime(0.1f);

        time = 0;

        while (time < fadeLength)
        {
            time += Time.deltaTime;
            c.a = Mathf.InverseLerp(1, 0, time / fadeLength);
            img.color = c;
            yield return null;
        }
        gameObject.SetActive(false);
    }

    private void checkGameTitle(string sceneName){
        foreach(string scene in gameTitleIgnore){
            if(scene == sceneName){
                setGameTitleVisibility(false);
                return;
            }
        }
        setGameTitleVisibility(true);
    }

    private void setGameTitleVisibility(bool visible){
        // No title object is created only to hide it; it is instantiated lazily the first time a
        // scene needs it visible.
        if(gameTitle == null && visible == false){
            return;
        }
        if(gameTitle == null){
            gameTitle = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/GameTitle"));
            GameObject.DontDestroyOnLoad(gameTitle);
        }
        gameTitle.SetActive(visible);
    }
}
