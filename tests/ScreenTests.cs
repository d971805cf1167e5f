/*
 * Drives three hand-built screens in the test host: the audio setting screen, the special effect
 * demo and the daily reward balloon round. The constructor registers a builder for each scene
 * name. One coin effect prefab and one particle prefab are shared between the effect screen and
 * every balloon in the group. Tests load a scene, step frames or seconds, tap buttons by object
 * name and read Text labels. The timing checks follow the effect lengths seen through those steps;
 * for example, coins count from 10 to 50 within about half a second.
 */
using System.Linq;
using System.Reflection;
using Archery;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Audio setting and special effect screens; the daily reward round.</summary>
public class ScreenTests : WorldTest
{
    /// <summary>
    /// The four balloon colours; the burst and the balloons must use colours from this set.
    /// </summary>
    static readonly Color[] Palette = { ColorArray.RED, ColorArray.GREEN, ColorArray.BLUE, ColorArray.YELLOW };

    public ScreenTests()
    {
        Scenes.Register();
        // Home is only an object with a DailyReward button, which is enough to tap into the round
        // and to land on after back or Escape.
        Host.RegisterScene("Home", () => Scenes.Button(new GameObject("Home"), "DailyReward").gameObject.AddComponent<BtnDailyReward>());
        // Built once per test instance, so the effect screen and the balloon group refer to the
        // same prefab objects.
        GameObject effect = Host.MakePrefab(CoinEffect), particle = Host.MakePrefab(Particle);
        GameObject group = Host.MakePrefab(() => BalloonGroup(particle, effect));
        // The same dialogs go to every build of the daily scene so the end dialog can show on each
        // round.
        Dialog[] dialogs = Scenes.Dialogs();
        Host.RegisterScene("AudioSetting", AudioScene);
        Host.RegisterScene("SpecialEffect", () => EffectScene(effect, particle));
        Host.RegisterScene("LevelDailyReward", () => DailyScene(group, dialogs));
    }

    [Fact]
    public void AudioSettingCyclesEachSoundPlaysItAtOnceAndGoesBackHome()
    {
        SoundManager sm = SoundManager.instance;
        bool sound = sm.isSoundOn(), music = sm.isMusicOn();
        // The private background source is read by reflection so the test can check whether music
        // really plays.
        AudioSource bg = (AudioSource)typeof(SoundManager).GetField("bgAudio", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sm);
        // Kept so the finally block can leave the music as it found it.
        bool playing = bg.isPlaying;
        try
        {
            sm.updateSound(true);
            sm.updateMusic(true);
            Host.LoadScene("AudioSetting");
            Host.Step();
            Assert.Equal("BGM:default", Label("BGM"));
            // Each tap moves on 1, 2, default, then wraps to 1, and plays the matching clip at
            // once.
            Cycle("Arrow", "1 2 default 1", "arrow1 arrow2 arrow arrow1");
            Cycle("Balloon", "1 2 default 1", "balloon1 balloon2 balloon_explode balloon1");
            // Music has five numbered tracks before default.
            Cycle("BGM", "1 2 3 4 5 default 1", "bgm1 bgm2 bgm3 bgm4 bgm5 bgm bgm1");
            Assert.True(bg.isPlaying);

            // With sound and music off the choice still moves on, silently.
            sm.updateSound(false);
            sm.updateMusic(false);
            // Cleared so the empty check below covers only these taps.
            Host.Sounds.Clear();
            Tap("Arrow");
            Tap("BGM");
            Assert.Equal("Arrow:2", Label("Arrow"));
            Assert.Equal("BGM:2", Label("BGM"));
            Assert.Empty(Host.Sounds);
            Assert.False(bg.isPlaying);

            Tap("Back");
            Host.StepSeconds(1);
            Assert.Equal("Home", Host.ActiveScene);
            Assert.Empty(Host.Exceptions);
        }
        finally
        {
            // Reloads the default clips, restores both switches, and stops music only if it was
            // stopped before.
            SoundManager.loadArrowSound("Musics/arrow");
            SoundManager.loadBalloonSound("Musics/balloon_explode");
            SoundManager.loadBGM("Musics/bgm");
            sm.updateSound(sound);
            sm.updateMusic(music);
            if (!playing) sm.stopBGM();
        }
    }

    [Fact]
    public void SpecialEffectScreenPlaysEachEffectToItsEnd()
    {
        Host.LoadScene("SpecialEffect");
        Host.Step();
        // Each name is also the SpecialEffect method bound to that button, so every effect starts
        // in the same frame.
        foreach (string b in new[] { "addCoin", "addCoinText", "balloonExplode", "arrowEffect", "RotateArrow" }) Tap(b);
        Text rising = Host.Find("CoinAddEffect(Clone)").GetComponent<CoinAddEffect>().textCoin;
        // The rising text starts at the screen point of (0.5, 2, 0), half a unit left of
        // coinPosition (1, 2, 0).
        Vector3 from = Camera.main.WorldToScreenPoint(new Vector3(0.5f, 2, 0));
        Assert.Equal(from, rising.transform.position);
        Assert.Equal("10", Label("Coins"));
        GameObject burst = Host.Find("Burst(Clone)");
        Color color = burst.GetComponent<ParticleSystem>().main.startColor.color;
        Assert.Contains(color, Palette);
        // The Sparks child system gets the same start colour as the burst.
        Assert.Equal(color, burst.transform.GetChild(0).GetComponent<ParticleSystem>().main.startColor.color);
        Assert.Equal(new Vector3(0, 1, 0), burst.transform.position);

        // At 0.1 s the text has risen and partly faded, the count is between 10 and 50, and the
        // arrow is stretched, more in y than in x.
        Host.StepSeconds(0.1f);
        Assert.True(rising.transform.position.y > from.y && rising.color.a < 1 && rising.color.a > 0);
        int count = int.Parse(Label("Coins"));
        Assert.True(count > 10 && count < 50);
        Transform arrow = Host.Find("Arrow").transform;
        Assert.True(arrow.localScale.x > 1 && arrow.localScale.y > arrow.localScale.x);

        // At 0.55 s the count has reached endCoin 50 and the arrow scale is back to one, but the
        // burst still exists.
        Host.StepSeconds(0.45f);
        Assert.Equal("50", Label("Coins"));
        Assert.Equal(Vector3.one, arrow.localScale);
        Assert.NotNull(Host.Find("Burst(Clone)"));

        // At 1.05 s both clones are gone and the arrow has turned to 90 degrees about z, checked
        // to 3 decimals.
        Host.StepSeconds(0.5f);
        Assert.Null(Host.Find("CoinAddEffect(Clone)"));
        Assert.Null(Host.Find("Burst(Clone)"));
        Assert.Equal(90f, arrow.eulerAngles.z, 3);

        // Escape leads home just as the back button does.
        Host.PressKey(KeyCode.Escape);
        Host.StepSeconds(1);
        Assert.Equal("Home", Host.ActiveScene);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RepeatedEffectsStartOverFromTheSameValues()
    {
        Host.LoadScene("SpecialEffect");
        Host.Step();
        Tap("addCoinText");
        Tap("arrowEffect");
        Host.StepSeconds(0.1f);
        // A second arrowEffect is started while the first is still running.
        Tap("arrowEffect");
        Host.StepSeconds(0.6f);
        Tap("addCoinText");
        // The repeat starts again at startCoin 10, not at 50.
        Assert.Equal("10", Label("Coins"));
        Host.StepSeconds(0.6f);
        Assert.Equal("50", Label("Coins"));
        Assert.Equal(Vector3.one, Host.Find("Arrow").transform.localScale);
    }

    [Fact]
    public void DailyRoundPaysPoppedBalloonsShowsTheResultAndPlaysAgain()
    {
        Host.LoadScene("Home");
        Host.Step();
        Tap("DailyReward");
        Host.StepSeconds(1);
        Assert.Equal("LevelDailyReward", Host.ActiveScene);
        // Opening the round logs the "fun_time" analytics event.
        Assert.Contains(Host.AnalyticsCalls, c => c.Method == "LogAppEvent" && (string)c.Args[0] == "fun_time");

        GameObject[] balloons = Balloons();
        Assert.Equal(4, balloons.Length);
        Color[] colors = balloons.Select(b => b.GetComponent<SpriteRenderer>().color).ToArray();
        // Four balloons and four palette colours, so each colour is used once.
        Assert.All(Palette, c => Assert.Contains(c, colors));
        // BalloonGroup builds the coins hidden, so the round itself shows them.
        Assert.All(balloons, b => Assert.True(b.GetComponent<BalloonController>().coin.activeSelf));

        Tap("Start");
        // Start hides the overlay along with the Start button inside it.
        Assert.False(Host.Find("Overlay").activeSelf);
        Assert.Equal("5s", Label("CountDown"));
        Pop(balloons[0]);
        // A destroyed Unity object compares equal to null.
        Assert.True(balloons[0] == null);
        // A popped balloon pays one coin at once, not at the end of the round.
        Assert.Equal(1, CurrencyManager.GetBalance());
        Host.StepSeconds(1);
        Assert.Equal("4s", Label("CountDown"));
        // 1 s plus 4.1 s passes the 5 s countdown, and the end dialog shows the total.
        Host.StepSeconds(4.1f);
        Assert.Equal("0s", Label("CountDown"));
        Assert.Equal("Got 1 coins!", Label("WinCoin"));

        // PlayAgain closes the dialog, destroys the old balloons and builds four new ones with a
        // fresh countdown.
        Tap("PlayAgain");
        Host.Step();
        Assert.Null(Host.Find("DialogLevelDailyEnd(Clone)"));
        Assert.All(balloons, b => Assert.True(b == null));
        balloons = Balloons();
        Assert.Equal(4, balloons.Length);
        Assert.Equal("5s", Label("CountDown"));
        Pop(balloons[1]);
        Pop(balloons[2]);
        Host.StepSeconds(5.1f);
        Assert.Equal("Got 2 coins!", Label("WinCoin"));
        // The balance adds up over both rounds: 1 + 2 = 3.
        Assert.Equal(3, CurrencyManager.GetBalance());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DailyRoundPopsOnlyOffTheUiWhileItRuns()
    {
        Host.LoadScene("LevelDailyReward");
        Host.Step();
        GameObject[] balloons = Balloons();
        // A pop before Start is ignored; the assert after the clicks covers it.
        Pop(balloons[0]);
        Tap("Start");
        // A click flagged as over UI is ignored, and so is a click at a bare screen point.
        Pop(balloons[0], true);
        Host.Click(new Vector2(360, 1200));
        Host.Step();
        Assert.All(balloons, b => Assert.True(b != null));

        Host.StepSeconds(5.1f);
        // After the countdown ends, pops are ignored.
        Pop(balloons[0]);
        Assert.True(balloons[0] != null);
        Assert.Equal("Got 0 coins!", Label("WinCoin"));
        // Close only shuts the dialog; the round does not restart, so the label stays at 0s.
        Tap("Close");
        Host.Step();
        Assert.Null(Host.Find("DialogLevelDailyEnd(Clone)"));
        Assert.Equal("0s", Label("CountDown"));

        // Once the scene is gone, a coin balloon elsewhere is not credited by it.
        Host.LoadScene("Home");
        // The balance stays 0, so the round stops crediting coins once its scene is unloaded.
        EventService.Instance.GetEvent<GameEvent.BALLOON_COIN>().Publish(1);
        Assert.Equal(0, CurrencyManager.GetBalance());
        Assert.Empty(Host.Exceptions);
    }

    // ---- helpers

    static void Tap(string name)
    {
        // Host.Tap returns false when the button cannot be tapped; the name is the failure
        // message.
        Assert.True(Host.Tap(Host.Find(name).GetComponent<Button>()), name);
    }

    static string Label(string name)
    {
        return Host.Find(name).GetComponent<Text>().text;
    }

    static void Cycle(string button, string labels, string clips)
    {
        // Labels and clips are space-separated and paired by position, so both lists must have the
        // same length.
        string[] l = labels.Split(' '), c = clips.Split(' ');
        Assert.Equal(button + ":default", Label(button));
        for (int i = 0; i < l.Length; i++)
        {
            Host.Sounds.Clear();
            Tap(button);
            Assert.Equal(button + ":" + l[i], Label(button));
            // Exactly one clip per tap.
            Assert.Equal(new[] { c[i] }, Host.Sounds);
        }
    }

    static void Pop(GameObject balloon, bool onUI = false)
    {
        // Clicks at the balloon's screen point; onUI marks the pointer as over UI.
        Host.Click(Camera.main.WorldToScreenPoint(balloon.transform.position), onUI);
        Host.Step();
    }

    static GameObject[] Balloons()
    {
        Transform group = Host.Find("BalloonGroup(Clone)").transform;
        // Children in build order, which is left to right.
        return Enumerable.Range(0, group.childCount).Select(i => group.GetChild(i).gameObject).ToArray();
    }

    // ---- scenes and prefabs, as the engine would load them

    static void AudioScene()
    {
        AudioSetting a = new GameObject("AudioSetting").AddComponent<AudioSetting>();
        // Fields and handlers are wired as a loaded scene would wire them.
        a.btnArrow = Scenes.Button(a.gameObject, "Arrow", a, "switchArrowSound");
        a.btnBalloon = Scenes.Button(a.gameObject, "Balloon", a, "switchBalloonSound");
        a.btnBGM = Scenes.Button(a.gameObject, "BGM", a, "switchBGM");
        Scenes.Button(a.gameObject, "Back", a, "back");
    }

    static void EffectScene(GameObject effect, GameObject particle)
    {
        SpecialEffect s = new GameObject("SpecialEffect").AddComponent<SpecialEffect>();
        s.coinAddEffect = effect;
        s.coinPosition = new Vector3(1, 2, 0);
        s.particle = particle.GetComponent<ParticleSystem>();
        s.particlePosition = new Vector3(0, 1, 0);
        s.arrow = Scenes.Sprite("Arrow", Global.TAG_Arrow, new Vector3(0, -3, 0), 1f);
        s.textCoin = Scenes.Text(s.gameObject, "Coins");
        s.startCoin = 10;
        s.endCoin = 50;
        foreach (string m in new[] { "addCoin", "addCoinText", "balloonExplode", "arrowEffect", "RotateArrow", "back" })
            Scenes.Button(s.gameObject, m, s, m);
    }

    static void DailyScene(GameObject group, Dialog[] dialogs)
    {
        LevelDailyRwward l = new GameObject("LevelDailyReward").AddComponent<LevelDailyRwward>();
        l.balloonGroup = group;
        l.overlayPanel = Scenes.Image(l.gameObject, "Overlay").gameObject;
        // Start is a child of the overlay, so hiding the overlay hides it too.
        Scenes.Button(l.overlayPanel, "Start", l, "StartGame");
        l.textCT = Scenes.Text(l.gameObject, "CountDown");
        // Without a dialog controller the end dialog could not be shown.
        Scenes.DialogController(dialogs);
    }

    static GameObject CoinEffect()
    {
        GameObject go = new GameObject("CoinAddEffect");
        CoinAddEffect e = go.AddComponent<CoinAddEffect>();
        e.textCoin = Scenes.Text(go, "Text");
        e.imageCoin = Scenes.Image(go, "Image");
        return go;
    }

    static GameObject Particle()
    {
        GameObject go = new GameObject("Burst");
        go.AddComponent<ParticleSystem>();
        // The Sparks child carries its own particle system, which must match the burst colour.
        SpriteChild(go, "Sparks").AddComponent<ParticleSystem>();
        return go;
    }

    static GameObject BalloonGroup(GameObject particle, GameObject effect)
    {
        GameObject group = new GameObject("BalloonGroup");
        for (int i = 0; i < 4; i++)
        {
            // Balloons sit one unit apart at x = -1.5, -0.5, 0.5 and 1.5.
            GameObject b = Scenes.Sprite("Balloon" + i, Global.TAG_Balloon, new Vector3(i - 1.5f, 0, 0), 0.8f);
            b.transform.SetParent(group.transform);
            BalloonController c = b.AddComponent<BalloonController>();
            c.lightDot = SpriteChild(b, "Light");
            c.coin = SpriteChild(b, "Coin");
            c.coin.SetActive(false);
            // The same particle and coin effect prefabs as the effect screen.
            c.particle = particle.GetComponent<ParticleSystem>();
            c.coinAddEffect = effect;
        }
        return group;
    }
}
