using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class AdsTests : WorldTest, IDisposable
{
    /// <summary>A test ad network: counts loads and shows; the test says when it has an ad.</summary>
    class Net : BaseAdsPlugin
    {
        public int loads, banners, inters;
        public bool bannerReady, interReady;
        public override void loadBanner(int pos) { loads++; }
        public override bool isBannerReady() { return bannerReady; }
        public override void showBanner() { banners++; }
        public override void hideBanner() { banners--; }
        public override bool isInterstitialReady() { return interReady; }
        public override void showInterstitial() { inters++; }
        public void Receive(int index) { bannerReady = true; onBannerEvent(index, AdsEvent.onADReceive); }
    }

    readonly Ads saved;
    readonly float interval;
    readonly bool bannerEnable;

    // Starts the kept ad singletons as Home does, and lets this world's remote update pass, so
    // the singleton's own banner round is settled before a test swaps in a fresh Ads.
    public AdsTests()
    {
        saved = Ads.instance;
        // The Audience Network wrapper is made under the kept Ads, so it outlives each test's world.
        Assert.NotNull(FacebookAds.instance);
        AdsRemoteConfig.instance.begin();
        // The kept config object is gone after the first test; this world's update still passes here.
        Action ignore = () => { };
        RemoteSettings.Updated += ignore;
        Host.Step();
        RemoteSettings.Updated -= ignore;
        interval = AdsInfo.instance.interstitialInterval;
        bannerEnable = AdsInfo.instance.bannerEnable;
    }

    void IDisposable.Dispose()
    {
        Ads.instance = saved;
        AdsInfo.instance.interstitialInterval = interval;
        AdsInfo.instance.bannerEnable = bannerEnable;
        SoundManager.instance.ResumeBGM();
        Dispose();
    }

    /// <summary>A fresh Ads as Ads.instance over test networks, wired as the static setup wires its plugins.</summary>
    static Ads Fresh(int count, out Net[] n)
    {
        Ads a = new GameObject("Ads").AddComponent<Ads>();
        Ads.instance = a;
        n = new Net[count];
        for (int i = 0; i < count; i++)
        {
            n[i] = a.gameObject.AddComponent<Net>();
            n[i].onBannerEvent += (BaseAdsPlugin.onBannerListener)Delegate.CreateDelegate(
                typeof(BaseAdsPlugin.onBannerListener), a, "onBannerEventListener");
            a.adsPlugins.Add(n[i]);
        }
        return a;
    }

    static AdsRemoteConfig.AdsConfig Config(string android, float interval)
    {
        return JsonUtility.FromJson<AdsRemoteConfig.AdsConfig>(
            "{\"android\":" + android + ",\"showBanner\":true,\"interstitialInterval\":" + interval + "}");
    }

    static int[] Loads(Net[] n) { return Array.ConvertAll(n, x => x.loads); }
    static int[] Banners(Net[] n) { return Array.ConvertAll(n, x => x.banners); }
    static int[] Inters(Net[] n) { return Array.ConvertAll(n, x => x.inters); }

    static AudioSource Music()
    {
        return (AudioSource)typeof(SoundManager).GetField("bgAudio", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SoundManager.instance);
    }

    static bool TapVideo(Button b)
    {
        typeof(BtnBase).GetField("clickTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, default(DateTime));
        return Host.Tap(b);
    }

    [Fact]
    public void HomeVideoButtonFollowsReadinessAndPays20CoinsWithMusicPaused()
    {
        Scenes.Register();
        Host.LoadScene("Home");
        Host.Step(3);
        Button b = Host.Find("BtnVideo").GetComponent<Button>();
        BtnVideo video = b.GetComponent<BtnVideo>();
        Image image = b.GetComponent<Image>();
        SoundManager.instance.playBgMusic();
        Assert.True(b.interactable);
        Assert.Same(video.enable, image.sprite);

        Assert.True(TapVideo(b));
        Assert.False(Music().isPlaying);
        Assert.Equal(0, CurrencyManager.GetBalance());
        Host.Step(); // Home polls before the SDK answers: the video is used up
        Assert.False(b.interactable);
        Assert.Same(video.disable, image.sprite);
        Assert.Equal(20, CurrencyManager.GetBalance());
        Assert.True(Music().isPlaying);
        Assert.Contains(Host.AnalyticsCalls, c => c.ToString() == "Umeng.GA.Bonus(20, Source4)");
        Host.Step(2); // the next video has loaded
        Assert.True(b.interactable);
        Assert.Same(video.enable, image.sprite);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LevelEndUnityVideoPaysOnlyWhenFinished()
    {
        Scenes.Register();
        Host.LoadScene("Home");
        Host.Step();
        Host.LoadScene("Level_00");
        DialogLevelEnd d = (DialogLevelEnd)DialogController.instance.GetDialog(DialogType.LEVEL_END);
        d.SetResult(false, 0, 1);
        d.Show();
        Host.Step(3);
        Button b = d.btnVideo;
        SoundManager.instance.playBgMusic();
        Assert.True(TapVideo(b)); // the AdMob video
        Host.Step();
        Assert.False(b.interactable);
        Assert.Same(b.GetComponent<BtnVideo>().disable, b.GetComponent<Image>().sprite);
        Assert.Equal(20, CurrencyManager.GetBalance());

        Host.SetUnityAdReady("rewardedVideo", ShowResult.Failed);
        Host.Step();
        Assert.True(b.interactable);
        Assert.Same(b.GetComponent<BtnVideo>().enable, b.GetComponent<Image>().sprite);
        foreach (ShowResult result in new[] { ShowResult.Failed, ShowResult.Skipped, ShowResult.Finished })
        {
            Host.SetUnityAdReady("rewardedVideo", result);
            Assert.True(TapVideo(b));
            Assert.False(Music().isPlaying);
            Host.Step();
            Assert.Equal(result == ShowResult.Finished ? 40 : 20, CurrencyManager.GetBalance());
            if (result != ShowResult.Failed) Assert.True(Music().isPlaying);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HomeStartsTheAdMobBannerAndAnInterstitialOncePerInterval()
    {
        Scenes.Register();
        Host.LoadScene("Home");
        Host.Step(2);
        Assert.Same(AdmobAds.instance, Ads.instance.adsPlugins[0]);
        Assert.True(AdmobAds.instance.isBannerReady());
        Assert.Same(AdmobAds.instance, typeof(Ads).GetField("currentBannerPlugin", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Ads.instance));
        SoundManager.instance.playBgMusic();
        Assert.True(Ads.instance.showInterstitial());
        SoundManager.instance.PauseBGM(); // as the level end dialog does
        Assert.False(Ads.instance.isInterstitialReady()); // used up
        Host.Step(2); // it closes and the next one loads
        Assert.True(Music().isPlaying);
        Assert.True(Ads.instance.isInterstitialReady());
        Assert.False(Ads.instance.showInterstitial());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RemoteAdsConfigIsAppliedAndItsObjectGoesAfterTheCountryLookup()
    {
        Host.Reset(DataFolder); // a world whose remote update is still to come
        Ads a = Fresh(2, out Net[] n);
        Host.SetRemoteSetting("Ads_config", "{\"android\":{\"order\":[0],\"country\":[{\"name\":\"US\",\"order\":[1,0]}]},\"showBanner\":true,\"interstitialInterval\":0}");
        AdsRemoteConfig rc = new GameObject("rc").AddComponent<AdsRemoteConfig>();
        Host.Step();
        Assert.Equal(new[] { 1, 1 }, Loads(n));
        Assert.Equal(0f, AdsInfo.instance.interstitialInterval);
        n[0].Receive(0);
        n[1].Receive(1);
        Assert.Equal(new[] { 0, 1 }, Banners(n));

        for (int i = 0; i < 500 && rc != null; i++) { Host.Step(); Thread.Sleep(10); }
        Assert.True(rc == null);
        Assert.Equal("US", a.Country); // this machine cannot reach the lookup: US keeps its order
        n[0].interReady = n[1].interReady = true;
        Assert.True(a.showInterstitial());
        Assert.Equal(new[] { 0, 1 }, Inters(n));
        Assert.Equal(new[] { 1, 1 }, Loads(n));
    }

    [Fact]
    public void BadOrMissingRemoteConfigGivesTheDefault()
    {
        // This world's update has passed: only the 5-second timeout brings a config.
        Ads a = Fresh(3, out Net[] n);
        foreach (Net x in n) x.interReady = true;
        a.Country = "cn";
        AdsInfo.instance.interstitialInterval = 0;
        new GameObject("rc").AddComponent<AdsRemoteConfig>();
        Host.StepSeconds(4.8f);
        Assert.Equal(0f, AdsInfo.instance.interstitialInterval);
        Host.StepSeconds(0.4f);
        Assert.Equal(10f, AdsInfo.instance.interstitialInterval);
        Assert.True(a.showInterstitial()); // default: CN is [2,0,1]
        Assert.Equal(new[] { 0, 0, 1 }, Inters(n));

        Host.Reset(DataFolder);
        Ads b = Fresh(3, out n);
        foreach (Net x in n) x.interReady = true;
        b.Country = "CN";
        Host.SetRemoteSetting("Ads_config", "{\"android\": [");
        new GameObject("rc").AddComponent<AdsRemoteConfig>();
        AdsInfo.instance.interstitialInterval = 0;
        Host.Step();
        Assert.Equal(10f, AdsInfo.instance.interstitialInterval);
        Assert.True(b.showInterstitial());
        Assert.Equal(new[] { 0, 0, 1 }, Inters(n));
    }

    [Fact]
    public void InterstitialKeepsTheIntervalFollowsTheCountryOrderAndNeverShowsWithNoAds()
    {
        Ads a = Fresh(3, out Net[] n);
        AdsInfo.instance.interstitialInterval = 30;
        Assert.False(a.showInterstitial()); // none ready
        n[0].interReady = n[1].interReady = true;
        Assert.True(a.showInterstitial()); // no config: plugin 0
        Assert.False(a.showInterstitial()); // within AdsInfo's 30 s
        Assert.Equal(new[] { 1, 0, 0 }, Inters(n));

        a.init(Config("{\"order\":[1,0],\"country\":[{\"name\":\"CN\",\"order\":[2,5]}]}", 0));
        Assert.True(a.showInterstitial()); // the config's interval 0; US is not listed: [1,0]
        a.Country = "cn";
        Assert.True(a.showInterstitial()); // [2,5]: 2 is not ready, 5 is past the list: plugin 0
        n[2].interReady = true;
        Assert.True(a.showInterstitial());
        Assert.Equal(new[] { 2, 1, 1 }, Inters(n));

        a.setNoAds();
        Assert.False(a.isInterstitialReady());
        Assert.False(a.showInterstitial());
        Assert.Equal(new[] { 2, 1, 1 }, Inters(n));
        Assert.Equal(1, PlayerPrefs.GetInt("no_ads", 0));

        // Audience Network: a second load replaces the first ad, whose answer no longer arrives;
        // one close reloads once and is reported once.
        AdsInfo.instance.facebook.interstitialIDAndroid = "facebook-interstitial";
        List<string> events = new List<string>();
        FacebookAds facebook = FacebookAds.instance;
        BaseAdsPlugin.onInterstitialListener record = (index, e) => events.Add(e);
        facebook.onInterstitialEvent += record;
        facebook.loadInterstitial();
        facebook.loadInterstitial();
        Host.Step();
        facebook.showInterstitial();
        Host.Step();
        Host.Step();
        Assert.Equal(new[] { BaseAdsPlugin.AdsEvent.onADReceive, BaseAdsPlugin.AdsEvent.onADClosed, BaseAdsPlugin.AdsEvent.onADReceive }, events);
        facebook.onInterstitialEvent -= record;
        AdsInfo.instance.facebook.interstitialIDAndroid = "";
    }

    [Fact]
    public void BannerLoadsOnceAndShowsByOrderThenTimeoutNeverWithNoAds()
    {
        // The config comes first: loaded at once, not again at 5 s; only the order's first shows.
        Ads a = Fresh(3, out Net[] n);
        Host.Step();
        a.Country = "cn";
        a.init(Config("{\"order\":[0,1,2],\"country\":[{\"name\":\"CN\",\"order\":[2,0,1]}]}", 10));
        Assert.Equal(new[] { 1, 1, 1 }, Loads(n));
        n[0].Receive(0);
        Assert.Equal(new[] { 0, 0, 0 }, Banners(n));
        n[2].Receive(2);
        n[1].Receive(1);
        Assert.Equal(new[] { 0, 0, 1 }, Banners(n));
        Host.StepSeconds(6f);
        a.init(Config("{\"order\":[0]}", 10));
        Assert.Equal(new[] { 1, 1, 1 }, Loads(n));
        Assert.Equal(new[] { 0, 0, 1 }, Banners(n));

        // No config: loaded 5 s after start; after the banner timeout any loaded one shows.
        Fresh(2, out n);
        Host.StepSeconds(4.8f);
        Assert.Equal(new[] { 0, 0 }, Loads(n));
        Host.StepSeconds(0.4f);
        Assert.Equal(new[] { 1, 1 }, Loads(n));
        n[1].Receive(1);
        Assert.Equal(new[] { 0, 0 }, Banners(n));
        Host.StepSeconds(AdsInfo.instance.banneTimeOut);
        Assert.Equal(new[] { 0, 1 }, Banners(n));

        // One loaded after the timeout shows too; no-ads hides it.
        Fresh(2, out n);
        Host.StepSeconds(5.2f + AdsInfo.instance.banneTimeOut);
        n[1].Receive(1);
        Assert.Equal(new[] { 0, 1 }, Banners(n));
        Ads.instance.setNoAds();
        Assert.Equal(new[] { 0, 0 }, Banners(n));

        // No ads: neither the order's first nor the timeout shows one.
        Ads c = Fresh(1, out n);
        c.setNoAds();
        Host.StepSeconds(5.2f);
        n[0].Receive(0);
        Host.StepSeconds(AdsInfo.instance.banneTimeOut);
        Assert.Equal(new[] { 0 }, Banners(n));

        // An Audience Network banner once hidden is no longer ready; a later load makes it ready again.
        AdsInfo.instance.facebook.bannerIDAndroid = "facebook-banner";
        FacebookAds facebook = FacebookAds.instance;
        facebook.loadBanner(BaseAdsPlugin.BannerPos.Bottom);
        Host.Step();
        Assert.True(facebook.isBannerReady());
        facebook.hideBanner();
        Assert.False(facebook.isBannerReady());
        facebook.loadBanner(BaseAdsPlugin.BannerPos.Bottom);
        Host.Step();
        Assert.True(facebook.isBannerReady());
        AdsInfo.instance.facebook.bannerIDAndroid = "";
        Assert.Empty(Host.Exceptions);
    }
}
