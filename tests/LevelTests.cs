/*
 * Drives whole levels through a simulated host: each test registers a scene-building action, loads
 * it, steps frames, fires by clicking, injects contacts between arrows and targets, and reads the
 * outcome from the level-end dialog. The scene builders create a level component through Level<T>
 * and then attach sprites, groups and balloon instances made by the helpers at the end. Every
 * sprite made by S, and every arrow and balloon made from a marked prefab, carries Seen, so
 * Flying, Play and the assertions find what a level made through Seen.All. Prefabs registered
 * under resource paths supply the wood and balloon groups that levels load by path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Archery;
using UnityEngine;
using Xunit;

/// <summary>
/// A level's Start builds its targets and arrow stock from its scene, a tap fires, the host's
/// contacts decide. The scenes below are the host's part: the objects each level's scene holds.
/// </summary>
public class LevelTests : WorldTest
{
    /// <summary>Host-side marker on the test's sprites and prefabs, so a test can find what a level made.</summary>
    public class Seen : MonoBehaviour
    {
        /// <summary>
        /// Shared by every test, so it is cleared in the constructor. Once a scene unloads, its
        /// entries compare equal to null under Unity's equality, which is why readers filter with g
        /// != null.
        /// </summary>
        public static readonly List<GameObject> All = new List<GameObject>();
        /// <summary>
        /// Registers the object the component sits on, so instances made from a marked prefab are
        /// recorded as well as directly built sprites.
        /// </summary>
        void Awake() { All.Add(gameObject); }
    }

    /// <summary>
    /// Tag names are read once from Global, so the scenes and the game compare against the same
    /// strings.
    /// </summary>
    static readonly string Wood = Global.TAG_Wood, Arrow = Global.TAG_Arrow, Balloon = Global.TAG_Balloon;
    /// <summary>
    /// The tags Play treats as hittable targets. The Arrow tag is left out so that shots go to
    /// woods and balloons, never to arrows already stuck in a wood.
    /// </summary>
    static readonly string[] TargetTags = { Wood, Global.TAG_WoodLeft, Global.TAG_WoodRight, Balloon };
    /// <summary>
    /// Rebuilt by the constructor for each test. Gen clones the arrow prefab, and B instantiates
    /// the balloon prefab.
    /// </summary>
    readonly GameObject arrowPrefab, balloonPrefab;
    /// <summary>
    /// Built once per test and handed to every Level&lt;T&gt; call, so all levels in a test share
    /// the same dialog set.
    /// </summary>
    readonly Dialog[] dialogs;

    public LevelTests()
    {
        // Without this, objects from an earlier test would stay in the static list and be found
        // again by Flying and Play.
        Seen.All.Clear();
        arrowPrefab = Host.MakePrefab(() => Mark(Scenes.Arrow()));
        balloonPrefab = Host.MakePrefab(BalloonPrefab);
        dialogs = Scenes.Dialogs();
        // A two-wood group, left and right of the centre on a Rotator. It is registered below
        // under three group paths.
        GameObject two = Host.MakePrefab(() => Group("WoodGroup", 0, g =>
        {
            g.AddComponent<Rotator>();
            S("Left", Global.TAG_WoodLeft, -0.6f, 0, 1, g);
            S("Right", Global.TAG_WoodRight, 0.6f, 0, 1, g);
        }));
        GameObject three = Host.MakePrefab(() => Group("WoodGroup", 0, g =>
        {
            g.AddComponent<Rotator>();
            // Three woods at x -1, 0 and 1, each carrying two stuck arrows.
            for (int i = 0; i < 3; i++) Stuck(S("Wood", Wood, i - 1f, 0, 0.8f, g), 2);
        }));
        GameObject balloons = Host.MakePrefab(() => Balloons(12));
        // One prefab answers every named size, so a level gets the same two-wood group whichever
        // of these paths it loads.
        foreach (string p in new[] { "1x1", "3x2", "7x3" }) Host.RegisterPrefab("Prefabs\\WoodGroup_" + p, two);
        foreach (string p in new[] { "1x1x1", "3x2x1", "4x1x1" }) Host.RegisterPrefab("Prefabs\\WoodGroup_" + p, three);
        // BalloonGroup1 to BalloonGroup7 all resolve to one 12-balloon group.
        for (int i = 1; i < 8; i++) Host.RegisterPrefab("Prefabs\\Game\\BalloonGroup" + i, balloons);
    }

    // ---- the tests

    [Fact]
    public void Level00PlaysFromStartToAWinWithItsCoinsCreditedOnce()
    {
        // The balance starts at 5. The end dialog must show a total of 5, and the balance must
        // still be 5 after the scene is left, so nothing is credited a second time on the way out.
        CurrencyManager.CreditBalance(5);
        Load("Level_00", L00);
        GameObject wood = Host.Find("Wood");
        List<GameObject> shot = new List<GameObject>();
        // Six shots. Before each one, the game must be running, with no end dialog and exactly one
        // arrow in play, coloured like the wood.
        for (int i = 0; i < 6; i++)
        {
            Assert.True(BaseLevel.HasGameStarted());
            Assert.Null(Host.Find("DialogLevelEnd(Clone)"));
            GameObject arrow = Flying().Single();
            Assert.Equal(wood.GetComponent<SpriteRenderer>().color, arrow.GetComponent<SpriteRenderer>().color);
            Fire();
            Assert.True(arrow.GetComponent<Rigidbody2D>().velocity.y > 0);
            // The hit is injected directly; the 0.3 s that follow give the level time to bring in
            // the next arrow.
            Host.Contact(arrow, wood);
            Host.StepSeconds(0.3f);
            shot.Add(arrow);
        }
        // Gives the level time to show the end dialog after the last arrow sticks.
        Host.StepSeconds(2f);

        // A hit arrow sticks by being parented to the wood, which is also what takes it out of
        // Flying.
        Assert.All(shot, a => Assert.Equal(wood.transform, a.transform.parent));
        DialogLevelEnd end = End();
        Assert.Equal("win", Result());
        Assert.Equal("5", end.textTotalCoin.text);
        Host.LoadScene("Empty");
        Assert.Equal(5, CurrencyManager.GetBalance());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AWrongColourAWallAnArrowWallOrAnotherArrowFailsAndASecondEndIsIgnored()
    {
        // The scene action assigns these on every Load, so each round sees fresh objects from its
        // own reload.
        GameObject other = null, wall = null, arrowWall = null, balloon = null;
        Action scene = () =>
        {
            L00();
            other = S("OtherWood", Wood, 2, -1, 1);
            wall = Trigger(S("Wall", Global.TAG_Wall, -2, 0, 1)).AddComponent<WallController>().gameObject;
            arrowWall = Trigger(S("ArrowWall", Global.TAG_ArrowWall, 2, 4, 1)).AddComponent<ArrowWallController>().gameObject;
            balloon = B(-2, 3);
        };
        // Five ways to fail, each in a fresh load of the same scene.
        foreach (string hit in new[] { "colour", "wall", "arrowWall", "stuckArrowWall", "arrow" })
        {
            // The previous round's fail left Time.timeScale at 0 (asserted below), so time is
            // resumed first. The log is cleared so the single-callback checks count only this
            // round.
            GameUtils.ResumeGame();
            Host.Log.Clear();
            Load("Fail", scene);
            GameObject arrow = Flying().Single();
            Fire();
            if (hit == "stuckArrowWall")
            {
                // An arrow stuck in the wood, carried into the arrow wall: the wall's own fail ends the level.
                Host.Contact(arrow, Host.Find("Wood"));
                Host.StepSeconds(0.3f);
                Assert.False(BaseLevel.HasGameEnded());
                Host.Contact(arrow, arrowWall);
                Host.Step();
                // Unity's overloaded == makes a destroyed arrow compare equal to null: the arrow
                // wall removed the stuck arrow.
                Assert.True(arrow == null);
            }
            else if (hit == "arrow")
            {
                Host.Contact(arrow, Host.Find("Wood"));
                Host.StepSeconds(0.3f);
                GameObject next = Flying().Single();
                Fire();
                // The second arrow is sent into the first, which is now stuck in the wood.
                Host.Contact(next, arrow);
            }
            else Host.Contact(arrow, hit == "colour" ? other : hit == "wall" ? wall : arrowWall);
            Host.Step();
            Assert.True(BaseLevel.HasGameEnded(), hit);
            Assert.Equal(0f, Time.timeScale);
            // A second wall contact, this time from a balloon after the level has ended, must not
            // raise another fail; the Single checks below prove it was ignored.
            if (hit == "wall") Host.Contact(balloon, wall);
            Host.StepSeconds(2.5f);
            Assert.Equal("fail", Result());
            // Exactly one fail callback and one fail UI per round, however many contacts came in.
            Assert.Single(Host.Log, l => l.EndsWith("onGameFailed"));
            Assert.Single(Host.Log, l => l.EndsWith("showGameFailedUI"));
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OnlyTheCoinBalloonPaysAndItsCoinIsCreditedOnce()
    {
        Load("Level_04", L04);
        // L04 builds three balloons; the Seen marker on the balloon prefab's clones is what lets
        // them be found here.
        GameObject[] balloons = Seen.All.Where(g => g.CompareTag(Balloon)).ToArray();
        Assert.Equal(3, balloons.Length);
        // Exactly one of the three balloons carries the coin.
        Assert.Single(balloons, b => b.GetComponent<BalloonController>().coin.activeSelf);
        Play();
        // Play pops every balloon; destroyed balloons compare equal to null.
        Assert.All(balloons, b => Assert.True(b == null));
        Assert.Equal("win", Result());
        // The single coin balloon credits 1. The dialog total and the balance after leaving the
        // scene must both stay at 1.
        Assert.Equal(1, CurrencyManager.GetBalance());
        Host.StepSeconds(1f);
        Assert.Equal("1", End().textTotalCoin.text);
        Host.LoadScene("Empty");
        Assert.Equal(1, CurrencyManager.GetBalance());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NoShotWhileAnArrowFliesOrWhenTheTapLandsOnUI()
    {
        Load("Level_00", L00);
        Rigidbody2D body = Flying().Single().GetComponent<Rigidbody2D>();
        // The true flag makes this click land on UI, so the arrow must stay at rest through the
        // next frames.
        Host.Click(new Vector2(360, 400), true);
        Host.Step(3);
        Assert.Equal(Vector2.zero, body.velocity);
        Fire();
        Vector2 flying = body.velocity;
        Assert.True(flying.y > 0);
        // A tap while the arrow flies must neither change its velocity nor launch a second arrow.
        Fire();
        Assert.Equal(flying, body.velocity);
        Assert.Single(Flying());
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>The signed turn from one angle to another, in -180..180.</summary>
    static float Turn(float from, float to)
    {
        // C#'s % keeps the dividend's sign, hence the add-and-mod-again. From 350 to 10: -340
        // becomes 20. From 10 to 350: 340 is over 180, giving -20.
        float d = ((to - from) % 360 + 360) % 360;
        return d > 180 ? d - 360 : d;
    }

    [Fact]
    public void MovingArrowsAndTargetsMove()
    {
        // A range Rotator swings the arrow between the ends of its range.
        Load("Level_29", L29);
        GameObject arrow = Flying().Single();
        List<float> angles = new List<float>();
        // At 60 frames a second, 180 frames is three seconds. L29's degreeRange of 60 should swing
        // the arrow about ±30 degrees, so the extremes are checked within 2 degrees.
        for (int i = 0; i < 180; i++) { Host.Step(); angles.Add(Turn(0, arrow.transform.eulerAngles.z)); }
        Assert.InRange(angles.Min(), -32f, -28f);
        Assert.InRange(angles.Max(), 28f, 32f);
        // Fired, it stops turning and leaves along its angle.
        Fire();
        float z = arrow.transform.eulerAngles.z;
        Vector2 v = arrow.GetComponent<Rigidbody2D>().velocity;
        Host.Step(10);
        Assert.Equal(z, arrow.transform.eulerAngles.z);
        // The velocity's angle must equal the arrow's z plus 90, to one decimal place, measured
        // through Turn so that wrap-around at ±180 does not matter.
        Assert.Equal(0, Turn(z + 90, (float)(Math.Atan2(v.y, v.x) * 180 / Math.PI)), 1);

        // A horizontal mover turns back at its limit: screen half-width 2.8125 less 0.8125.
        Load("Level_14", L14);
        arrow = Flying().Single();
        List<float> xs = new List<float>();
        for (int i = 0; i < 120; i++) { Host.Step(); xs.Add(arrow.transform.position.x); }
        Assert.InRange(xs.Max(), 2f, 2.16f);
        Assert.InRange(xs.Min(), -2.16f, -2f);

        // A wood on its Rotator turns at its speed (slow: 80 degrees a second).
        Load("Level_25", L25);
        Transform wood = Host.Find("WoodGroup(Clone)").transform;
        float before = wood.eulerAngles.z;
        Host.StepSeconds(0.5f);
        // At 80 degrees a second, half a second gives 40 degrees, compared to whole degrees.
        Assert.Equal(40f, Turn(before, wood.eulerAngles.z), 0);

        // A reversing tween rotator sweeps its range in the fast duration (2.6 s) and swings back
        // in the slow one (4.5 s), once each way, then again.
        TweenRotator tween = new GameObject("Swing").AddComponent<TweenRotator>();
        tween.SetRotateSpeed(RotateSpeed.Fast);
        tween.reverse = true;
        tween.SetReverseRotateSpeed(RotateSpeed.Slow_Reverse);
        tween.SetupDegreeRange(60);
        List<float> swing = new List<float>();
        // Nine seconds of frames at 60 a second. Index 155 is the 156th frame, 2.6 s in, where the
        // swing reaches about +30. The slow swing back over 60 degrees takes 4.5 s, or 270 frames,
        // so it passes 0 at 135 frames and reaches -30 at 270.
        for (int i = 0; i < 60 * 9; i++) { Host.Step(); swing.Add(Turn(0, tween.transform.eulerAngles.z)); }
        Assert.InRange(swing[155], 29f, 30f);
        Assert.InRange(swing[155 + 135], -1f, 1f);
        Assert.InRange(swing[155 + 270], -30f, -29f);
        Assert.InRange(swing.Min(), -30f, -29f);
        Assert.InRange(swing.Max(), 29f, 30f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EveryLevelClassStartsFromItsSceneAndIsWonByHittingItsColours()
    {
        // Each key maps to the scene builder for that level. Levels 22 and 23 also run with uneven
        // arrow-count arrays.
        var levels = new Dictionary<string, Action>
        {
            { "00", L00 }, { "01", L01 }, { "02", L02 }, { "03", L03 }, { "04", L04 }, { "06", L06 }, { "08", L08 },
            { "10", () => Level<Level10>().woodGroup = Woods(4, 3, 2) }, { "11", () => Level<Level11>().woodGroup = Woods(4, 3, 2) },
            { "12", L12 }, { "13", L13 }, { "14", L14 }, { "15", L15 }, { "16", L16 },
            { "17", L17 }, { "18", L18 }, { "19", L19 }, { "20", L20 }, { "21", L21 },
            { "22", () => L22(3, 3, 3, 3) }, { "22 with uneven colours", () => L22(3, 1) },
            { "23", () => L23(3, 3, 3, 3) }, { "23 with uneven colours", () => L23(1, 3) },
            { "25", L25 }, { "27", L27 }, { "29", L29 },
            { "30", L30 }, { "31", L31 },
        };
        List<string> failures = new List<string>();
        // Every level is run twice, so each one also has to start correctly after other levels
        // have already run in the same process.
        for (int round = 0; round < 2; round++)
            foreach (var level in levels)
            {
                string result;
                // A throw, including Play's "no target", becomes the level's result so that the
                // other levels still run; all failures are asserted together at the end.
                try
                {
                    Load("Level_" + level.Key, level.Value);
                    Play();
                    result = Result();
                }
                catch (Exception e) { result = e.Message; }
                if (result != "win" || Host.Exceptions.Count > 0)
                    failures.Add("Level" + level.Key + ": " + result + " " + string.Join("; ", Host.Exceptions.Select(e => e.Message)));
                // Cleared so that only the next level's own exceptions are counted against it.
                Host.Exceptions.Clear();
            }
        Assert.Empty(failures);
    }

    // ---- playing

    static void Load(string name, Action scene)
    {
        // The scene action runs at load time; the single step that follows lets the level's Start
        // build its targets and arrows.
        Host.RegisterScene(name, scene);
        Host.LoadScene(name);
        Host.Step();
    }

    static void Fire()
    {
        // A tap at screen point (360, 400); the two steps let the level take the input and launch
        // the arrow.
        Host.Click(new Vector2(360, 400));
        Host.Step(2);
    }

    /// <summary>The level's arrows in play: not stuck in a wood, not frozen after a hit.</summary>
    static List<GameObject> Flying()
    {
        // An arrow is in play while it has an ArrowController, no parent (stuck arrows are
        // parented to their wood) and a dynamic body.
        return Seen.All.Where(g => g != null && g.GetComponent<ArrowController>() != null && g.transform.parent == null
            && g.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic).ToList();
    }

    /// <summary>Fires each arrow into a live target of its colour until the level ends.</summary>
    static void Play()
    {
        // The arrows are captured before Fire, because those are the ones launched. The cap of 30
        // shots ends the loop for a level that never finishes.
        for (int shot = 0; shot < 30 && BaseLevel.HasGameStarted(); shot++)
        {
            List<GameObject> arrows = Flying();
            Fire();
            foreach (GameObject arrow in arrows)
            {
                // The first active target with a matching tag and the same colour as the arrow, by
                // Utils.isSameColor; a target destroyed or hidden by an earlier hit is skipped.
                GameObject target = Seen.All.FirstOrDefault(g => g != null && g.activeInHierarchy
                    && TargetTags.Contains(g.tag) && Utils.isSameColor(g, arrow));
                if (target == null) throw new Exception("no target for shot " + shot);
                Host.Contact(arrow, target);
                Host.Step();
            }
            // Lets the level bring in its next arrows before the next shot.
            Host.Step(8);
        }
        // Waits up to 300 frames for the end dialog, then two more frames so it can finish
        // showing.
        for (int i = 0; i < 300 && End() == null; i++) Host.Step();
        Host.Step(2);
    }

    static DialogLevelEnd End()
    {
        GameObject go = Host.Find("DialogLevelEnd(Clone)");
        return go == null ? null : go.GetComponent<DialogLevelEnd>();
    }

    static string Result()
    {
        DialogLevelEnd end = End();
        if (end == null || !end.IsShowing()) return "no end dialog";
        bool won = end.textLevelSuccessful.gameObject.activeSelf;
        // Exactly one of the two texts must be active; both or neither gives "?" rather than a
        // result.
        return won == end.textLevelFailed.gameObject.activeSelf ? "?" : won ? "win" : "fail";
    }

    // ---- the levels' scenes

    T Level<T>() where T : BaseLevel
    {
        // The manager is made only if missing, so a scene reloaded within one test does not add a
        // second one.
        if (VideoRewardManager.instance == null) new GameObject("Managers").AddComponent<VideoRewardManager>();
        Scenes.DialogController(dialogs);
        T level = new GameObject("Level").AddComponent<T>();
        // Only single-arrow levels get the default generator at y -3; the other levels set their
        // own named generators in their builders.
        SingleArrowLevel single = level as SingleArrowLevel;
        if (single != null) single.arrowGenerator = Gen(-3);
        return level;
    }

    void L00() { Level<Level00>().wood = S("Wood", Wood, 0, 2, 2); }

    void L01()
    {
        Level01 l = Level<Level01>();
        l.wood = S("Wood", Wood, 0, 2, 2);
        l.balloon = B(2, 3.5f);
    }

    void L02()
    {
        Level02 l = Level<Level02>();
        l.balloon = balloonPrefab;
        l.woodLocation = new Vector3(0, 2, 0);
        l.arrowGeneratorTop = Gen(4);
    }

    void L03()
    {
        Level03 l = Level<Level03>();
        l.balloon = balloonPrefab;
        l.woodLocation = new Vector3(0, 2, 0);
    }

    void L04()
    {
        Level04 l = Level<Level04>();
        l.wood = S("Wood", Wood, 0, 2, 2);
        l.balloons = new[] { B(-2, 4), B(0, 4), B(2, 4) };
    }

    void L06()
    {
        Level06 l = Level<Level06>();
        l.arrowGeneratorTop = Gen(4);
        l.arrowRotateDegree = 180;
        // Two groups, each holding a wood with five stuck arrows and one balloon of its own.
        l.woodGroupTop = Group("WoodGroupTop", 2, g => { Stuck(S("Wood", Wood, 0, 2, 1.5f, g), 5); B(1, 3, g); });
        l.woodGroupBottom = Group("WoodGroupBottom", -1, g => { Stuck(S("Wood", Wood, 0, -1, 1.5f, g), 5); B(1, 0, g); });
    }

    void L08()
    {
        Level08 l = Level<Level08>();
        l.woodTop = Group("WoodTop", 3, g => S("Wood", Wood, 0, 3, 1.5f, g));
        l.woodBottom = Group("WoodBottom", -3, g => S("Wood", Wood, 0, -3, 1.5f, g));
        l.balloon = balloonPrefab;
        l.topArrowGenerator = Gen(1);
        l.bottomArrowGenerator = Gen(-1);
        l.balloonEndDegree = 180;
    }

    GameObject RingGroup(out GameObject wood)
    {
        // The wood is made after the group and parented to it, and is passed back through out, so
        // a builder can fill both the group and the wood field in one line.
        GameObject g = Group("WoodGroup", 2, _ => { });
        wood = S("Wood", Wood, 0, 2, 1.5f, g);
        return g;
    }

    void L12()
    {
        Level12 l = Level<Level12>();
        l.woodGroup = RingGroup(out l.wood);
        l.balloon = balloonPrefab;
    }

    void L13()
    {
        Level13 l = Level<Level13>();
        l.woodGroup = RingGroup(out l.wood);
        l.balloon = balloonPrefab;
    }

    void L14()
    {
        Level14 l = Level<Level14>();
        l.woodGroup = RingGroup(out l.wood);
        l.balloon = balloonPrefab;
        l.arrowHorizontalSpeed = ArrowSpeedLevel.Fast;
        // This limit is what the moving test checks against the screen half-width.
        l.arrowHorizontalLimit = 0.8125f;
    }

    void L15()
    {
        Level15 l = Level<Level15>();
        l.balloon = balloonPrefab;
        l.balloonLimit = 1;
        // Two rows at y 3 and 1 moving in opposite directions; each row's movement component comes
        // back through out.
        l.balloonGroupTop = Row(3, Direction.Left, out l.balloonTopMovement);
        l.balloonGroupBottom = Row(1, Direction.Right, out l.balloonBottomMovement);
    }

    void L16()
    {
        Level16 l = Level<Level16>();
        l.balloon = balloonPrefab;
        l.balloonLimit = 1;
        l.balloonGroupTop = Row(3, Direction.Left, out l.balloonTopMovement);
        l.balloonGroupBottom = Row(1, Direction.Right, out l.balloonBottomMovement);
        l.arrowGeneratorBottom = Gen(4);
    }

    static GameObject Row(float y, Direction direction, out BalloonHeadTailMovement movement)
    {
        GameObject g = Group("Row", y, _ => { });
        // The movement component sits on the row itself, so it moves the whole row and its
        // children.
        movement = g.AddComponent<BalloonHeadTailMovement>();
        movement.direction = direction;
        return g;
    }

    void L17()
    {
        Level17 l = Level<Level17>();
        l.balloonGroup = Balloons(12);
        l.arrowHorizontalMove = true;
        l.arrowHorizontalLimit = 1;
    }

    void L18()
    {
        Level18 l = Level<Level18>();
        l.balloonGroup = Balloons(12);
        l.arrowGeneratorRight = Gen(0);
        // The right-hand generator at y 0 shoots leftwards.
        l.arrowGeneratorRight.direction = Direction.Left;
        l.arrowVerticalMove = true;
        l.arrowVerticalLimit = 1;
    }

    void L19()
    {
        Level19 l = Level<Level19>();
        l.woodGroup = Woods(1, 0, 12);
        // Woods adds its woods before its balloons, so child 0 is always a wood.
        l.wood = First(l.woodGroup);
    }

    void L20()
    {
        Level20 l = Level<Level20>();
        l.woodGroup = Woods(1, 0, 6);
        l.wood = First(l.woodGroup);
        l.balloonGroup = Balloons(6);
        l.balloonMoveSpeed = 2;
        l.yDistance = 1;
    }

    void L21()
    {
        Level21 l = Level<Level21>();
        l.woodGroup = Woods(1, 0, 6);
        l.wood = First(l.woodGroup);
        // Level21 is the only wood group here that gets a Rotator.
        l.woodGroup.AddComponent<Rotator>();
        l.balloonGroup = Balloons(6);
        l.balloonMoveSpeed = 2;
        l.yDistance = 1;
        l.arrowReverseRotateSpeed = RotateSpeed.Slow_Reverse;
        l.degreeRange = 60;
    }

    void L22(params int[] arrowCounts)
    {
        Level22 l = Level<Level22>();
        l.arrowCountArray = arrowCounts;
        l.balloonGroupPosition = new Vector3(0, 3, 0);
    }

    void L23(params int[] arrowCounts)
    {
        Level23 l = Level<Level23>();
        l.balloonGroup = Group("BalloonGroup", 4, g => { });
        l.arrowCountArray = arrowCounts;
        // Each pair prefab holds two balloons from the marked balloon prefab, so the pairs the
        // level makes are tracked by Seen.
        l.balloonPair = Host.MakePrefab(() => Balloons(2));
        l.balloonScreenLimit = 0.8125f;
        l.balloonPairHeight = 0.6f;
        l.balloonPairLimit = 0.5f;
    }

    void L25()
    {
        Level25 l = Level<Level25>();
        l.woodLocation = new Vector3(0, 2, 0);
    }

    void L27() { Level<Level27>().woodGroup = Woods(1, 3, 3); }

    void L29()
    {
        Level29 l = Level<Level29>();
        l.woodTop = S("WoodTop", Wood, 0, 3, 1.5f);
        l.woodBottom = S("WoodBottom", Wood, 0, 0, 1.5f);
        // Only the top wood turns. The arrow's ±30-degree swing comes from degreeRange, as checked
        // in the moving test.
        l.woodTop.AddComponent<Rotator>();
        l.arrowReverseRotateSpeed = RotateSpeed.Slow_Reverse;
        l.degreeRange = 60;
    }

    void L30()
    {
        Level30 l = Level<Level30>();
        l.woodGroup = Woods(1, 0, 15);
        l.wood = First(l.woodGroup);
    }

    void L31()
    {
        Level31 l = Level<Level31>();
        l.arrowGeneratorTop = Gen(4);
        l.woodGroup = Woods(1, 0, 15);
        l.wood = First(l.woodGroup);
    }

    // ---- parts

    ArrowGenerator Gen(float y) { return Scenes.ArrowGenerator(arrowPrefab, new Vector3(0, y, 0)); }

    static GameObject First(GameObject group) { return group.transform.GetChild(0).gameObject; }

    static GameObject Mark(GameObject go) { go.AddComponent<Seen>(); return go; }

    static GameObject S(string name, string tag, float x, float y, float size, GameObject parent = null)
    {
        GameObject go = Mark(Scenes.Sprite(name, tag, new Vector3(x, y, 0), size));
        // Unity's SetParent keeps world position by default, so the coordinates given here stay
        // world coordinates even for a child.
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Relies on the sprite from Scenes.Sprite already having a Collider2D.
    /// </summary>
    static GameObject Trigger(GameObject go) { go.GetComponent<Collider2D>().isTrigger = true; return go; }

    static GameObject Group(string name, float y, Action<GameObject> fill)
    {
        GameObject g = new GameObject(name);
        // The group is positioned before fill runs, so children placed in world coordinates land
        // where stated.
        g.transform.position = new Vector3(0, y, 0);
        fill(g);
        return g;
    }

    static void Stuck(GameObject wood, int count)
    {
        // Arrows are spaced 0.1 apart, 0.6 below the wood's centre. Parenting them to the wood
        // keeps them out of Flying and makes them turn with it.
        for (int i = 0; i < count; i++) S("StuckArrow", Arrow, wood.transform.position.x + 0.1f * i, wood.transform.position.y - 0.6f, 0.2f, wood);
    }

    /// <summary>A wood group: woods with stuck arrows, and balloons of its own.</summary>
    GameObject Woods(int woods, int stuck, int balloons)
    {
        GameObject g = Group("WoodGroup", 2, _ => { });
        // Woods sit at x = i - 1.5, so four woods land at -1.5, -0.5, 0.5 and 1.5.
        for (int i = 0; i < woods; i++) Stuck(S("Wood", Wood, i - 1.5f, 2, 0.8f, g), stuck);
        // Balloons start at x -2 and step by 0.3 at y 3.5.
        for (int i = 0; i < balloons; i++) B(i * 0.3f - 2, 3.5f, g);
        return g;
    }

    GameObject Balloons(int count)
    {
        GameObject g = Group("Balloons", 3, _ => { });
        // x runs from -2.4 in steps of 0.4, so 12 balloons span -2.4 to 2.0. i % 2 alternates rows
        // at y 3 and 2.
        for (int i = 0; i < count; i++) B(i * 0.4f - 2.4f, 3 - i % 2, g);
        return g;
    }

    GameObject B(float x, float y, GameObject parent = null)
    {
        // The prefab was built by S, so each clone carries Seen and registers itself.
        GameObject b = UnityEngine.Object.Instantiate(balloonPrefab, new Vector3(x, y, 0), Quaternion.identity);
        if (parent != null) b.transform.SetParent(parent.transform);
        return b;
    }

    static GameObject BalloonPrefab()
    {
        // A trigger collider, so arrows pass into the balloon instead of bouncing off it.
        GameObject b = Trigger(S("Balloon", Balloon, 0, 0, 0.5f));
        BalloonController c = b.AddComponent<BalloonController>();
        c.lightDot = SpriteChild(b, "LightDot");
        c.coin = SpriteChild(b, "Coin");
        // The particle and coin-effect prefabs are made once per balloon prefab and shared by all
        // its clones.
        c.particle = Host.MakePrefab(() => new GameObject("Particle").AddComponent<ParticleSystem>());
        c.coinAddEffect = Host.MakePrefab(() =>
        {
            CoinAddEffect e = new GameObject("CoinAddEffect").AddComponent<CoinAddEffect>();
            e.textCoin = Scenes.Text(e.gameObject, "Text");
            e.imageCoin = Scenes.Image(e.gameObject, "Image");
            return e.gameObject;
        });
        return b;
    }
}
