/*
 * Builds the menu scenes and prefabs in the constructor (level item, a minimal Level_03, level
 * choice grid, mode select, settings and about), then navigates by tapping named buttons and
 * pressing Escape on a host that records scenes, sounds, logs, opened URLs and Android calls. Tap
 * first moves BtnBase's private static click time into the past, because buttons drop a tap that
 * comes too soon after the last one. Go and Key step one second and check the active scene.
 * Private state the game keeps across scenes is reset or read by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Archery;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Home and its navigation; choose level, scene changes and the title; settings.</summary>
public class MenuTests : WorldTest
{
    /// <summary>
    /// Flags for reaching private fields, both static (Home, BtnBase, LevelManager) and instance
    /// (SoundManager).
    /// </summary>
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
    /// <summary>
    /// Expected both as the URL Rate opens and at the end of the share text.
    /// </summary>
    const string Store = "https://play.google.com/store/apps/details?id=com.example.archerygame";

    public MenuTests()
    {
        Scenes.Register();
        LevelManager.SetLevelGuideShown(true);
        Host.RegisterPrefab("Prefabs/LevelItem", Host.MakePrefab(LevelItem));
        GameObject arrow = Host.MakePrefab(Scenes.Arrow);
        Dialog[] dialogs = Scenes.Dialogs();
        // Level_03 is a minimal Level00 scene with one wood, one arrow generator and the dialogs.
        Host.RegisterScene("Level_03", () => Level(arrow, dialogs));
        Host.RegisterScene("LevelChoose", LevelChoose);
        Host.RegisterScene("ModeSelect", () => Button(new GameObject("ModeSelect").AddComponent<ModeSelect>(), "Archery", "archery"));
        Host.RegisterScene("Setting", Setting);
        Host.RegisterScene("AboutUs", () => { AboutUs about = new GameObject("AboutUs").AddComponent<AboutUs>(); about.textVersion = Scenes.Text(about.gameObject, "Version"); });
    }

    [Fact]
    public void HomeSetsUpOnceItsButtonsLeadToScenesAndBackAndTheBackKeyQuits()
    {
        // Home's static flag and any DontDestroy clone kept from earlier tests are cleared, so
        // Home does its one-time setup here and must create exactly one DontDestroy object.
        typeof(Home).GetField("inited", Hidden).SetValue(null, false);
        for (GameObject old; (old = Host.Find("DontDestroy(Clone)")) != null;) UnityEngine.Object.DestroyImmediate(old);
        Host.LoadScene("Home");
        Host.Step();
        Assert.NotNull(Host.Find("DontDestroy(Clone)"));
        Assert.Equal(SoundManager.instance.isMusicOn(), BgMusic().isPlaying);

        Go("ChooseLevel", "LevelChoose");
        Key("Home");
        Go("Mode", "ModeSelect");
        Go("Archery", "LevelChoose");
        Key("ModeSelect");
        Key("Home");
        // Across all these returns to Home, background music is requested only once when music is
        // on, and never when it is off.
        Assert.Equal(SoundManager.instance.isMusicOn() ? 1 : 0, Host.Sounds.Count(s => s == "bgm"));

        LevelManager.SetCurrentLevel(2);
        Go("Play", "Level_03");
        Go("Pause", "Level_03");
        Go("Back", "Home");
        // Reached from Home, the level's Back has a scene to return to, so the fallback log must
        // not appear.
        Assert.DoesNotContain("Log: fromScene is null,back to Home", Host.Log);

        // Escape while the Shop or NoAds panel is open must not quit; the Escape after that, on
        // Home itself, must.
        foreach (string shop in new[] { "Shop", "NoAds" })
        {
            Tap(shop);
            Host.Step();
            Host.PressKey(KeyCode.Escape);
            Host.Step();
            Assert.False(Host.QuitRequested);
        }
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(Host.QuitRequested);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ChooseLevelShowsProgressAndATapPlaysThroughTheFadeWithTheTitle()
    {
        // With five levels unlocked, items 0 to 4 show their button. Completed level 2 marks item
        // 1.
        LevelManager.SetUnlockedLevel(5);
        LevelManager.AddCompletedLevel(2);
        Host.LoadScene("Home");
        Host.Step();
        Go("ChooseLevel", "LevelChoose");
        Transform grid = Host.Find("Grid").transform;
        Assert.Equal(LevelManager.GetTotalLevel(), grid.childCount);
        for (int i = 0; i < grid.childCount; i++)
        {
            LevelItem item = grid.GetChild(i).GetComponent<LevelItem>();
            Assert.Equal(i < 5, item.buttonLevel.gameObject.activeSelf);
            Assert.Equal(i >= 5, item.imageLock.gameObject.activeSelf && item.bg.gameObject.activeSelf);
            Assert.Equal(i == 1, item.imageComplete.gameObject.activeSelf);
            Assert.Equal((i + 1).ToString(), item.buttonLevel.GetComponent<Text>().text);
        }
        // Width 720, padding 20+20, spacing 10: (720 - 70) / 4 = 162.5; height floor(162.5) * 1.2; 8 rows.
        GridLayoutGroup layout = grid.GetComponent<GridLayoutGroup>();
        Assert.Equal(162.5f, layout.cellSize.x, 3);
        Assert.Equal(194.4f, layout.cellSize.y, 3);
        // On top of 8 rows of 194.4: 70 is seven gaps of 10, and 50 is padding top 30 plus bottom
        // 20.
        Assert.Equal(194.4f * 8 + 70 + 50, ((RectTransform)grid).sizeDelta.y, 2);

        ResetClick();
        Assert.True(Host.Tap(grid.GetChild(1).GetComponent<LevelItem>().buttonLevel));
        GameObject overlay = Host.Find("SceneEffect(Clone)");
        // Midway through the fade the scene has not changed yet and the overlay is partly opaque.
        // By 0.4 s the level has loaded, and by 0.8 s the overlay is hidden.
        Host.StepSeconds(0.2f);
        Assert.Equal("LevelChoose", Host.ActiveScene);
        Assert.InRange(overlay.GetComponent<Image>().color.a, 0.3f, 0.9f);
        Host.StepSeconds(0.2f);
        Assert.Equal("Level_03", Host.ActiveScene);
        Assert.True(overlay.activeSelf);
        Host.StepSeconds(0.4f);
        Assert.False(overlay.activeSelf);
        Assert.Equal(2, LevelManager.GetCurrentLevel());

        GameTitle title = Host.Find("GameTitle(Clone)").GetComponent<GameTitle>();
        Assert.True(title.gameObject.activeSelf);
        Assert.Equal("6", title.arrowText.text);
        // The title's coin text must follow a balance change made after the title was shown.
        CurrencyManager.CreditBalance(7);
        Assert.Equal("7", title.coin.text);

        Go("Pause", "Level_03");
        Assert.Equal(0f, Time.timeScale);
        Go("Back", "LevelChoose");
        Assert.False(title.gameObject.activeSelf);
        Key("Home");
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TitlePauseWorksOnlyInARunningLevelAndBackWithoutHistoryGoesHome()
    {
        Host.LoadScene("Home");
        Host.Step();
        Go("DailyReward", "LevelDailyReward");
        Assert.True(Host.Find("GameTitle(Clone)").activeSelf);
        // Outside a running level, Pause must not open the pause dialog.
        Go("Pause", "LevelDailyReward");
        Assert.Null(Host.Find("DialogPause(Clone)"));

        // Loaded directly, the level has no scene to go back to, so Back logs the fallback and
        // goes Home.
        Host.LoadScene("Level_03");
        Host.Step();
        Go("Pause", "Level_03");
        Go("Back", "Home");
        Assert.Contains("Log: fromScene is null,back to Home", Host.Log);
    }

    [Fact]
    public void SettingsTogglesSaveAndTakeEffectAndItsButtonsDoTheirWork()
    {
        SoundManager sm = SoundManager.instance;
        // SoundManager and its music outlive this test, so their states are recorded here and
        // restored in finally.
        bool sound = sm.isSoundOn(), music = sm.isMusicOn(), playing = BgMusic().isPlaying;
        try
        {
            sm.updateSound(true);
            sm.updateMusic(true);
            Host.LoadScene("Home");
            Host.Step();
            Go("Setting", "Setting");
            // Restore stays hidden on Android (the platform finally resets to) and shows once the
            // platform is iPhone.
            Assert.False(Host.Find("Restore").activeSelf);
            Assert.True(IsOn("Mute") && IsOn("Music") && IsOn("Sound"));

            Tap("Mute");
            // Mute off turns both saved settings off and stops the music; Mute on brings all three
            // back.
            Assert.False(IsOn("Mute") || DataManager.getSound() || DataManager.getMusic() || BgMusic().isPlaying);
            Tap("Mute");
            Assert.True(IsOn("Mute") && DataManager.getSound() && DataManager.getMusic() && BgMusic().isPlaying);
            Tap("Music");
            Assert.False(IsOn("Music") || DataManager.getMusic() || BgMusic().isPlaying);
            Tap("Sound");
            Assert.False(IsOn("Sound") || DataManager.getSound());

            Host.Sounds.Clear();
            Tap("Rate");
            Tap("Feedback");
            // Rate and Feedback play no click sound and open their URLs in tap order.
            Assert.Empty(Host.Sounds);
            Assert.Equal(new[] { Store, "mailto:contact@gamestudio.example?subject=Tap%20On%20Time%20V1.0%20Android&body=" }, Host.OpenedUrls);

            Go("About", "AboutUs");
            Assert.Equal("V1.0", Host.Find("Version").GetComponent<Text>().text);
            Key("Setting");
            // A new Setting scene starts from the saved state.
            Assert.False(IsOn("Mute") || IsOn("Music") || IsOn("Sound"));
            Assert.Equal("Music off", Label("MusicText"));
            Tap("MusicText");
            Tap("SoundText");
            Assert.Equal("Music on", Label("MusicText"));
            Assert.Equal("Sound on", Label("SoundText"));
            Assert.True(DataManager.getMusic() && DataManager.getSound() && BgMusic().isPlaying);

            Tap("Share");
            // Share writes its image to the data folder and passes its file URI and the store link
            // to Android before starting the activity.
            string image = Path.Combine(DataFolder, "share.jpg");
            Assert.True(File.Exists(image));
            Assert.Contains(Host.AndroidCalls, c => c.Method == "parse" && (string)c.Args[0] == "file://" + DataFolder + "/share.jpg");
            Assert.Contains(Host.AndroidCalls, c => c.Method == "putExtra" && c.Args.Contains("Arrows are ready, get them on:" + Store));
            Assert.Equal("startActivity", Host.AndroidCalls.Last().Method);
            // An existing image is not rewritten by a second share.
            File.WriteAllText(image, "kept");
            Tap("Share");
            Assert.Equal("kept", File.ReadAllText(image));

            LevelManager.SetCurrentLevel(4);
            LevelManager.AddCompletedLevel(2);
            Tap("Clear");
            // Clear resets the current level to 1 and empties the completed set.
            Assert.Equal(1, LevelManager.GetCurrentLevel());
            Assert.Empty(LevelManager.GetCompletedLevelSet());
            // The same level won again is saved, and a new start reads it back.
            LevelManager.AddCompletedLevel(2);
            Host.ReloadPlayerPrefs();
            // Clearing the cached set makes the next read come from the reloaded prefs instead of
            // memory.
            SetStatic(typeof(LevelManager), "completedLevelSet", null);
            Assert.Equal(new[] { 2 }, LevelManager.GetCompletedLevelSet());

            Host.Platform = RuntimePlatform.IPhonePlayer;
            Host.LoadScene("Setting");
            Assert.True(Host.Find("Restore").activeSelf);
            Assert.Empty(Host.Exceptions);
        }
        finally
        {
            Host.Platform = RuntimePlatform.Android;
            sm.updateSound(sound);
            sm.updateMusic(music);
            if (!playing) sm.stopBGM();
        }
    }

    [Fact]
    public void ASecondTapWithinTheLimitIsDroppedAndLoopTextShowsItsTextsInTurn()
    {
        BtnLoopText loop = null;
        Button video = null;
        Host.Build(() =>
        {
            GameObject panel = new GameObject("Panel");
            loop = Scenes.Button(panel, "Loop").gameObject.AddComponent<BtnLoopText>();
            loop.text = loop.GetComponent<Text>();
            // The texts cycle a, b, c and then wrap.
            loop.textLoop = new[] { "a", "b", "c" };
            video = Scenes.Button(panel, "Video");
            video.gameObject.AddComponent<BtnVideo>();
        });
        Host.Step();
        Button button = loop.GetComponent<Button>();
        Assert.Equal("a", loop.text.text);
        Host.Tap(button);
        // The second tap comes at once and is dropped, so the text only moves to b.
        Host.Tap(button);
        Assert.Equal("b", loop.text.text);
        // A click 0.6 s in the past is outside the limit, so this tap is taken.
        ResetClick(0.6);
        Host.Tap(button);
        Assert.Equal("c", loop.text.text);
        ResetClick(4);
        // Even with the last click 4 s ago the video tap is refused, so it is the second drop
        // logged; the loop button then takes its tap and wraps from c to a.
        Host.Tap(video);
        Assert.Equal(2, Host.Log.Count(l => l == "Log: Button click too quick,return"));
        Host.Tap(button);
        Assert.Equal("a", loop.text.text);
    }

    // ---- the host's part: menu scenes and prefabs

    static void Level(GameObject arrow, Dialog[] dialogs)
    {
        Level00 level = new GameObject("Level").AddComponent<Level00>();
        level.wood = Scenes.Sprite("Wood", Global.TAG_Wood, new Vector3(0, 2, 0), 2f);
        level.wood.AddComponent<WoodController>();
        level.arrowGenerator = Scenes.ArrowGenerator(arrow, new Vector3(0, -3, 0));
        Scenes.DialogController(dialogs);
    }

    static GameObject LevelItem()
    {
        GameObject go = Rect(null, "LevelItem");
        LevelItem item = go.AddComponent<LevelItem>();
        item.buttonLevel = Scenes.Button(go, "Level");
        item.buttonLevel.gameObject.AddComponent<BtnLevelScene>();
        item.bg = Scenes.Image(go, "Bg");
        item.imageComplete = Scenes.Image(go, "Complete");
        item.imageLock = Scenes.Image(go, "Lock");
        return go;
    }

    static void LevelChoose()
    {
        GameObject canvas = Rect(null, "LevelChoose");
        canvas.AddComponent<LevelChoose>();
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(720, 1280);
        GameObject grid = Rect(canvas, "Grid");
        GridLayoutGroup layout = grid.AddComponent<GridLayoutGroup>();
        // Placeholder sizes; the choose-level test expects them replaced by 162.5 by 194.4.
        layout.cellSize = new Vector2(100, 120);
        layout.spacing = new Vector2(10, 10);
        layout.padding = new RectOffset { left = 20, right = 20, top = 30, bottom = 20 };
        grid.AddComponent<LevelGridController>();
    }

    static void Setting()
    {
        Setting setting = new GameObject("Setting").AddComponent<Setting>();
        GameObject go = setting.gameObject;
        setting.restore = Scenes.Button(go, "Restore").gameObject;
        Toggle<BtnMusic>(go, "Music");
        Toggle<BtnSound>(go, "Sound");
        Toggle<BtnMute>(go, "Mute");
        TextToggle<BtnMusicText>(go, "MusicText", "Music");
        TextToggle<BtnSoundText>(go, "SoundText", "Sound");
        Scenes.Button(go, "About").gameObject.AddComponent<BtnAboutUs>();
        Scenes.Button(go, "Clear").gameObject.AddComponent<BtnClearAllData>();
        Scenes.Button(go, "Rate").gameObject.AddComponent<BtnRate>();
        Scenes.Button(go, "Feedback").gameObject.AddComponent<BtnFeedBack>();
        Scenes.Button(go, "Share").gameObject.AddComponent<BtnShare>();
        Button(setting, "Home", "back");
    }

    static void Toggle<T>(GameObject parent, string name) where T : BtnToggle
    {
        GameObject go = Scenes.Button(parent, name).gameObject;
        // IsOn compares this Image's sprite against on and off, so the toggle needs one.
        go.AddComponent<Image>();
        T toggle = go.AddComponent<T>();
        // Two separate Sprite objects, so Assert.Same can tell the on state from the off state.
        toggle.on = new Sprite();
        toggle.off = new Sprite();
    }

    static void TextToggle<T>(GameObject parent, string name, string label) where T : BtnToggleText
    {
        T toggle = Scenes.Button(parent, name).gameObject.AddComponent<T>();
        toggle.text = toggle.GetComponent<Text>();
        toggle.on = label + " on";
        toggle.off = label + " off";
    }

    /// <summary>
    /// Wires a named button to call a method on target, such as Setting's back.
    /// </summary>
    static void Button(MonoBehaviour target, string name, string method) { Scenes.Button(target.gameObject, name, target, method); }

    static GameObject Rect(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    // ---- the player's part

    static AudioSource BgMusic() { return (AudioSource)typeof(SoundManager).GetField("bgAudio", Hidden).GetValue(SoundManager.instance); }

    static bool IsOn(string name)
    {
        BtnToggle toggle = Host.Find(name).GetComponent<BtnToggle>();
        // Checks that the shown sprite matches the toggle's state before reporting it.
        Assert.Same(toggle.isOn ? toggle.on : toggle.off, toggle.GetComponent<Image>().sprite);
        return toggle.isOn;
    }

    static string Label(string name) { return Host.Find(name).GetComponent<Text>().text; }

    static void ResetClick(double secondsAgo = 10)
    {
        // Ten seconds in the past by default, well outside the tap limit, so the next tap is
        // taken.
        typeof(BtnBase).GetField("clickTime", Hidden).SetValue(null, DateTime.Now.AddSeconds(-secondsAgo));
    }

    static void Tap(string name)
    {
        ResetClick();
        Assert.True(Host.Tap(Host.Find(name).GetComponent<Button>()), name);
    }

    static void Go(string button, string scene)
    {
        Tap(button);
        // One second covers the fade, and after it the overlay must be hidden again.
        Host.StepSeconds(1f);
        Assert.Equal(scene, Host.ActiveScene);
        Assert.False(Host.Find("SceneEffect(Clone)").activeSelf);
    }

    static void Key(string scene)
    {
        Host.PressKey(KeyCode.Escape);
        Host.StepSeconds(1f);
        Assert.Equal(scene, Host.ActiveScene);
    }
}
