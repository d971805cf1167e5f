/*
 * Home screen behaviour: it performs one-time app setup on the first Start, keeps the
 * rewarded-video button and coin text in step with video readiness every frame, and opens a level,
 * mode select, level choice or the coin shop from its buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Archery;

public class Home : MonoBehaviour
{
    public GameObject dontDestory;//ADs，XXX,MusicManager

    public Button btnVideo;

    public Text textCoin;

    public AppChannel appChannel;
    /// <summary>
    /// Static, so it survives scene reloads, and the setup block runs only on the first visit to
    /// this scene.
    /// </summary>
    static bool inited = false;

    void Awake()
    {
        CurrencyManager.onBalanceChanged += onBalanceChanged;
    }

    void OnDestroy()
    {
        CurrencyManager.onBalanceChanged -= onBalanceChanged;
    }

	void Start()
    {
		if (!inited) {
			// Created once and kept across scene loads, so returning to this scene does not
			// duplicate it.
			GameObject.DontDestroyOnLoad (Instantiate (dontDestory));
            AdsRemoteConfig.instance.begin();
			IAPManager.instance.init ();
            SoundManager.instance.playBgMusic();
            string appKey = "YOUR_UMENG_APP_KEY";
            Umeng.Analytics.StartWithAppKeyAndChannelId(appKey, StatisticsUtils.GetAppChannel(appChannel));
            inited = true;
        }//保证只执行一次
        // These init calls sit outside the guard and run on every Start of this scene.
        FBStatisticsUtils.Init();
        AppsFlyerUtils.Init();
        CloudControlManager.Init();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
                OnBackPressed();
        }

        bool isVideoReady= VideoRewardManager.instance.isRewardVideoReady();
        BtnVideo.UpdateVideoButton(btnVideo, isVideoReady);
        Utils.SetActive(textCoin, isVideoReady);
    }

    protected virtual void OnBackPressed() {
        /* 如果不屏蔽，有开启中的购物界面退出游戏会崩溃 */
        if (DialogRemoveAD.isShowing() || DialogShopCoin.isShowing()) {
            return;
        }
        Application.Quit();
    }

    public void Play()
	{
		int currentLevel = LevelManager.GetCurrentLevel();
		StatisticsUtils.StartLevel(currentLevel);
        FBStatisticsUtils.ClickEvent("play");
		LevelManager.IncreasePlayCount();
		String sceneName = LevelManager.GetLevelScence(currentLevel);
        // Home is pushed onto the scene record before the level scene loads.
        LevelSceneRecord.AddToStack("Home");
        SceneManagerExt.LoadScene(sceneName);
        
    }

    public void ModeChange() {
        SceneManagerExt.LoadScene("ModeSelect");
    }

    private void onBalanceChanged()
    {

    }
	public void ChooseLevel()
	{
        LevelChoose.StartSceneFrom("Home");
	}

    public void ShopCoin()
    {
        DialogShopCoin.ShowDialog("page_home");
    }
}
