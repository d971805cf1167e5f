/*
 * Builds the Home and Level_00 scenes and their prefabs in code and registers them with Host.
 * Register builds each prefab once by passing a builder method to Host.MakePrefab. Scenes are
 * registered as lambdas that capture those prefabs. Each scene builder makes a root object, adds
 * the game component and fills its fields with children made by the helpers at the end. Buttons
 * that take a target get their onClick hooked through Host.Wire by method name. Nothing is
 * registered until Register runs.
 */
using Archery;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the objects of the Home and Level_00 scenes and the prefabs they load, as the
/// engine would load them from the project's scenes. No game logic.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each prefab is built once here. The scene lambdas capture managers, arrow and dialogs, so
    /// every load of Home or Level_00 is handed these same prefab objects rather than newly built
    /// ones.
    /// </summary>
    public static void Register()
    {
        // Unlike the prefabs below, these two are not passed to a scene builder; they are only
        // registered under path strings.
        Host.RegisterPrefab("Prefabs/SceneEffect", Host.MakePrefab(SceneEffect));
        Host.RegisterPrefab("Prefabs/GameTitle", Host.MakePrefab(GameTitle));
        Dialog[] dialogs = Dialogs();
        GameObject managers = Host.MakePrefab(Managers);
        GameObject arrow = Host.MakePrefab(Arrow);
        Host.RegisterScene("Home", () => Home(managers, dialogs));
        Host.RegisterScene("Level_00", () => Level00(arrow, dialogs));
    }

    // ---- scenes

    static void Home(GameObject managers, Dialog[] dialogs)
    {
        Home home = new GameObject("Home").AddComponent<Home>();
        // Home receives the managers prefab object made once in Register, not a copy built for
        // this load.
        home.dontDestory = managers;
        home.textCoin = Text(home.gameObject, "TextCoin");
        home.btnVideo = VideoButton(home.gameObject, "BtnVideo", "page_home");
        // The last argument names the method on home that Host.Wire hooks to the button's onClick,
        // so renaming that method means changing this string too.
        Button(home.gameObject, "Play", home, "Play");
        Button(home.gameObject, "ChooseLevel", home, "ChooseLevel");
        Button(home.gameObject, "Mode", home, "ModeChange");
        Button(home.gameObject, "Shop", home, "ShopCoin");
        // These three are built with no target, so no onClick is wired here. A Btn component is
        // added instead, and two of them are given the page name "page_home".
        Button(home.gameObject, "Setting").gameObject.AddComponent<BtnSetting>().fromPage = "page_home";
        Button(home.gameObject, "NoAds").gameObject.AddComponent<BtnShopAds>().page_name = "page_home";
        Button(home.gameObject, "DailyReward").gameObject.AddComponent<BtnDailyReward>();
        // Each scene builds its own DialogController, but all of them share the one dialogs array
        // made in Register.
        DialogController(dialogs);
    }

    static void Level00(GameObject arrow, Dialog[] dialogs)
    {
        Level00 level = new GameObject("Level").AddComponent<Level00>();
        // Wood is placed at (0, 2) with scale 2. The arrow generator below sits 5 units lower, at
        // (0, -3).
        level.wood = Sprite("Wood", Global.TAG_Wood, new Vector3(0, 2, 0), 2f);
        level.wood.AddComponent<WoodController>();
        level.arrowGenerator = ArrowGenerator(arrow, new Vector3(0, -3, 0));
        DialogController(dialogs);
    }

    public static ArrowGenerator ArrowGenerator(GameObject arrow, Vector3 location)
    {
        GameObject go = new GameObject("ArrowGenerator");
        go.tag = Global.TAG_ArrowGenerator;
        ArrowGenerator generator = go.AddComponent<ArrowGenerator>();
        generator.arrow = arrow;
        generator.arrowLocation = location;
        return generator;
    }

    public static DialogController DialogController(Dialog[] dialogs)
    {
        DialogController controller = new GameObject("DialogController").AddComponent<DialogController>();
        controller.baseDialogs = dialogs;
        return controller;
    }

    // ---- prefabs

    public static GameObject Arrow()
    {
        GameObject arrow = Sprite("Arrow", Global.TAG_Arrow, Vector3.zero, 1f);
        // Sprite gave the arrow scale (1, 1, 1) for size 1; this narrows it to 0.2 on x.
        arrow.transform.localScale = new Vector3(0.2f, 1f, 1f);
        arrow.AddComponent<Rigidbody2D>();
        arrow.AddComponent<ArrowController>();
        return arrow;
    }

    static GameObject Managers()
    {
        GameObject go = new GameObject("DontDestroy");
        // Both managers sit on one object, the one Home receives as dontDestory.
        go.AddComponent<VideoRewardManager>();
        go.AddComponent<PurchaseResultManager>();
        return go;
    }

    static GameObject SceneEffect()
    {
        GameObject go = new GameObject("SceneEffect");
        // RectTransform is added before the Image, as Child does for every UI child.
        go.AddComponent<RectTransform>();
        SceneManagerExt effect = go.AddComponent<SceneManagerExt>();
        effect.img = go.AddComponent<Image>();
        effect.animationTime = 0.6f;
        return go;
    }

    static GameObject GameTitle()
    {
        GameObject go = new GameObject("GameTitle");
        GameTitle title = go.AddComponent<GameTitle>();
        title.coin = Text(go, "Coin");
        title.arrowText = Text(go, "ArrowCount");
        Button(go, "Pause", title, "pause");
        return go;
    }

    /// <summary>DialogController.baseDialogs, in DialogType order.</summary>
    public static Dialog[] Dialogs()
    {
        // LevelEnd sits at index 0 and RemoveAD at index 7. Inserting or moving an entry shifts
        // every later index.
        return new Dialog[]
        {
            Host.MakePrefab(LevelEnd),
            Host.MakePrefab(Rescue),
            Host.MakePrefab(Guide),
            Host.MakePrefab(CoinShortage),
            Host.MakePrefab(DailyEnd),
            Host.MakePrefab(Pause),
            Host.MakePrefab(ShopCoin),
            Host.MakePrefab(RemoveAD),
        };
    }

    static DialogLevelEnd LevelEnd()
    {
        DialogLevelEnd d = ScaleDialog<DialogLevelEnd>("DialogLevelEnd");
        // Every control of a scale dialog is parented to its panel, not to the dialog root.
        GameObject p = d.panel;
        d.textLevelName = Text(p, "LevelName");
        d.textLevelFailed = Text(p, "Failed");
        d.textLevelSuccessful = Text(p, "Successful");
        // The fail and success replay buttons both call replay, and both next-level buttons below
        // call nextLevel.
        d.btnReplayFail = Button(p, "ReplayFail", d, "replay");
        d.btnReplaySuccess = Button(p, "ReplaySuccess", d, "replay");
        d.btnNextLevel = Button(p, "NextLevel", d, "nextLevel");
        d.btnNextLevelCostCoin = Button(p, "NextLevelCostCoin", d, "nextLevel");
        d.textTotalCoin = Text(p, "TotalCoin");
        d.costCoinTips = Image(p, "CostCoinTips");
        // from is null here, while Home's video button is given "page_home".
        d.btnVideo = VideoButton(p, "BtnVideo", null);
        d.textADCoin = Text(p, "ADCoin");
        d.btnRate = Button(p, "Rate");
        d.btnRate.gameObject.AddComponent<BtnRate>();
        d.btnShare = Button(p, "Share");
        d.btnShare.gameObject.AddComponent<BtnShare>();
        d.btnMute = Button(p, "Mute");
        // Mute gets an Image next to the Text that Button already adds; Rate and Share do not.
        d.btnMute.gameObject.AddComponent<Image>();
        d.btnMute.gameObject.AddComponent<BtnMute>();
        d.textEndTips = Text(p, "EndTips");
        d.btnReplayEnd = Button(p, "ReplayEnd", d, "ReplayFirstLevel");
        Button(p, "Back", d, "back");
        Button(p, "ShopCoin", d, "ShopCoin");
        return d;
    }

    static DialogLevelRescue Rescue()
    {
        DialogLevelRescue d = ScaleDialog<DialogLevelRescue>("DialogLevelRescue");
        d.progressImage = Image(d.panel, "Progress");
        // The countdown starts at 5.
        d.countDown = 5f;
        Button(d.panel, "Watch", d, "WatchAD");
        Button(d.panel, "No", d, "NoWatch");
        return d;
    }

    static DialogLevelGuide Guide()
    {
        // Guide, CoinShortage, Pause, ShopCoin and RemoveAD are plain dialogs. Their controls hang
        // directly off the root, with no panel and no scale settings.
        DialogLevelGuide d = new GameObject("DialogLevelGuide").AddComponent<DialogLevelGuide>();
        d.imageCircle = Image(d.gameObject, "Circle");
        d.imageHand = Image(d.gameObject, "Hand");
        d.imageGuide1 = Image(d.gameObject, "Guide1");
        Button(d.gameObject, "GuideTap", d, "ShowGuideImage");
        return d;
    }

    static DialogLevelCoinShortage CoinShortage()
    {
        DialogLevelCoinShortage d = new GameObject("DialogLevelCoinShortage").AddComponent<DialogLevelCoinShortage>();
        d.btnWatchAD = Button(d.gameObject, "WatchAD", d, "watchAD");
        Button(d.gameObject, "Shop", d, "shopCoin");
        Button(d.gameObject, "Close", d, "Close");
        return d;
    }

    static DialogLevelDailyEnd DailyEnd()
    {
        DialogLevelDailyEnd d = ScaleDialog<DialogLevelDailyEnd>("DialogLevelDailyEnd");
        d.textWinCoin = Text(d.panel, "WinCoin");
        Button(d.panel, "PlayAgain", d, "PlayAgain");
        Button(d.panel, "Close", d, "Close");
        return d;
    }

    static DialogPause Pause()
    {
        DialogPause d = new GameObject("DialogPause").AddComponent<DialogPause>();
        Button(d.gameObject, "Resume", d, "ResumeLevel");
        Button(d.gameObject, "Back", d, "back");
        return d;
    }

    static DialogShopCoin ShopCoin()
    {
        DialogShopCoin d = new GameObject("DialogShopCoin").AddComponent<DialogShopCoin>();
        // Each button is named after its product ID, and its BtnBuyCoin is given that same ID.
        foreach (string id in new[] { "coins_200", "coins_500", "coins_1000" })
            Button(d.gameObject, id).gameObject.AddComponent<BtnBuyCoin>().productID = id;
        Button(d.gameObject, "Close", d, "Close");
        return d;
    }

    static DialogRemoveAD RemoveAD()
    {
        DialogRemoveAD d = new GameObject("DialogRemoveAD").AddComponent<DialogRemoveAD>();
        // For each purchase button, the button name and productID are the same string.
        Button(d.gameObject, "remove_ads").gameObject.AddComponent<BtnNoAds>().productID = "remove_ads";
        Button(d.gameObject, "unlock_all_levels").gameObject.AddComponent<BtnUnlockAllLevel>().productID = "unlock_all_levels";
        Button(d.gameObject, "remove_ads_unlock_levels").gameObject.AddComponent<BtnNoAdsAllLevel>().productID = "remove_ads_unlock_levels";
        Button(d.gameObject, "Close", d, "Close");
        return d;
    }

    // ---- parts

    static T ScaleDialog<T>(string name) where T : ScaleAnimDialog
    {
        // The panel is a child Image's object, and it parents the controls the callers add. Every
        // scale dialog gets enableAnim true and animDuration 0.3.
        T d = new GameObject(name).AddComponent<T>();
        d.panel = Image(d.gameObject, "Panel").gameObject;
        d.enableAnim = true;
        d.animDuration = 0.3f;
        return d;
    }

    public static GameObject Sprite(string name, string tag, Vector3 position, float size)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = position;
        // size scales x and y only, and z stays 1. For Wood, size 2 gives (2, 2, 1).
        go.transform.localScale = new Vector3(size, size, 1f);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Collider2D>();
        return go;
    }

    public static Text Text(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    public static Image Image(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Image>();
    }

    public static Button Button(GameObject parent, string name, Object target = null, string method = null)
    {
        GameObject go = Child(parent, name);
        Button button = go.AddComponent<Button>();
        // Every button carries a Text on its own object. VideoButton and Mute also add an Image
        // beside it.
        go.AddComponent<Text>();
        // With no target, method is ignored and onClick is left unwired; such callers add a Btn
        // component instead.
        if (target != null) Host.Wire(button.onClick, target, method);
        return button;
    }

    static Button VideoButton(GameObject parent, string name, string from)
    {
        // This is built without a target, so onClick is not wired; BtnVideo sits on the same
        // object.
        Button button = Button(parent, name);
        button.gameObject.AddComponent<Image>();
        BtnVideo video = button.gameObject.AddComponent<BtnVideo>();
        video.from = from;
        // enable and disable each get a new, separate Sprite object.
        video.enable = new Sprite();
        video.disable = new Sprite();
        return button;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // The RectTransform is added before parenting, so each child is a UI object under its
        // parent's transform.
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent.transform);
        return go;
    }
}
