/*
 * Host installs Build as the engine's scene builder, and Build dispatches by scene name to a
 * per-scene method, after Common for all scenes but edit. Those methods combine the small
 * constructors Make, Hidden, Img, Label and Btn. They keep the created components in locals so
 * they can assign cross references between them before returning. The object from LevelPrefab is
 * used by both the game and edit scenes. screenshots and editLevel are the only inputs set from
 * outside.
 */
using System;
using System.Linq;
using StartScene;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects as the scene files would hold them: the child order the scripts look up, the fields
/// wired, blank placeholder sprites and clips, and buttons wired to the public handlers.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by Host before a build; when true, the game scene also gets a ScreenShotHelper.
    /// </summary>
    public static bool screenshots;
    /// <summary>
    /// The level number the edit scene instantiates: 3 names the instance 关卡_3. Host's edit command
    /// sets it.
    /// </summary>
    public static int editLevel = 1;

    /// <summary>
    /// Main adds only an object carrying the Main script; unknown names throw ArgumentException.
    /// </summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "Main": Common(); Make("Main", null, typeof(Main)); break;
            case "Start": Common(); BuildStart(); break;
            case "game": Common(); BuildGame(); break;
            case "Demo": Common(); BuildDemo(); break;
            case "edit":
                // The edit scene skips Common, so it has no EventSystem, SDKManager or
                // AudioManager.
                Make("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
                Make("Adjustment", null, typeof(Adjustment));
                Object.Instantiate(LevelPrefab()).name = "关卡_" + editLevel;
                break;
            default: throw new ArgumentException("no scene " + scene);
        }
    }

    /// <summary>
    /// RectTransform is appended to every type list, and SetParent with worldPositionStays false
    /// keeps the new object at its parent's origin; a null parent leaves it at the root.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types.Append(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Deactivated right after creation, so pages, panels and dialogs start closed until code shows
    /// them.
    /// </summary>
    static GameObject Hidden(string name, Transform parent, params Type[] types)
    {
        GameObject go = Make(name, parent, types);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The image's sprite comes from Blank, named after the object itself.
    /// </summary>
    static GameObject Img(string name, Transform parent, params Type[] types)
    {
        GameObject go = Make(name, parent, types.Append(typeof(Image)).ToArray());
        go.GetComponent<Image>().sprite = Blank(name);
        return go;
    }

    static Text Label(string name, Transform parent) => Make(name, parent, typeof(Text)).GetComponent<Text>();

    /// <summary>
    /// Listeners are added, and later run, in argument order, so on RateButton ui.OnRatingClick
    /// runs before the rating panel opens.
    /// </summary>
    static GameObject Btn(string name, Transform parent, params UnityAction[] onClick)
    {
        GameObject go = Make(name, parent, typeof(Button));
        foreach (UnityAction call in onClick) go.GetComponent<Button>().onClick.AddListener(call);
        return go;
    }

    /// <summary>
    /// Makes a sprite over a whole 4x4 texture named by the argument, with its pivot at the centre;
    /// Format prints its size as 4x4.
    /// </summary>
    public static Sprite Blank(string name) => Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

    /// <summary>
    /// Creates the Content child, makes it the scroll rect's content, and returns it as the parent
    /// for list items.
    /// </summary>
    static Transform Content(ScrollRect scroll)
    {
        scroll.content = (RectTransform)Make("Content", scroll.transform).transform;
        return scroll.content;
    }

    /// <summary>
    /// Sizes an item 900 wide and stacks items downward by index: index 2 with height 400 sits at
    /// anchoredPosition (0, -800).
    /// </summary>
    static RectTransform Item(GameObject go, int index, float height)
    {
        RectTransform rect = (RectTransform)go.transform;
        rect.sizeDelta = new Vector2(900, height);
        rect.anchoredPosition = new Vector2(0, -index * height);
        return rect;
    }

    /// <summary>
    /// The AudioManager gets its own AudioSource and a one-clip list whose only clip is named
    /// button.
    /// </summary>
    static void Common()
    {
        Make("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
        Make("EventSystem", null, typeof(EventSystem));
        Make("SDKManager", null, typeof(SDKManager));
        AudioManager audio = Make("AudioManager", null, typeof(AudioSource), typeof(AudioManager)).GetComponent<AudioManager>();
        audio.audioSource = audio.GetComponent<AudioSource>();
        audio.clips = new[] { new AudioClip { name = "button" } };
    }

    /// <summary>
    /// Child order is fixed here: Mask is child 0 and RatingPanel is child 1, which the start
    /// page's rate button opens by index. Close and OK only hide the panel, and each star sets
    /// grade to its own number.
    /// </summary>
    static RatingPanelManager Rating()
    {
        RatingPanelManager rating = Make("Rating", null, typeof(RatingPanelManager)).GetComponent<RatingPanelManager>();
        Make("Mask", rating.transform);
        GameObject panel = Hidden("RatingPanel", rating.transform);
        Btn("Close", panel.transform, () => panel.SetActive(false));
        Btn("OK", panel.transform, () => panel.SetActive(false));
        for (int i = 1; i <= 5; i++)
        {
            // A fresh copy on each pass, so each star's lambda keeps its own value; capturing i
            // would give every star 6, its value after the loop.
            int grade = i;
            Btn("Star" + i, panel.transform, () => rating.grade = grade);
        }
        return rating;
    }

    /// <summary>
    /// StartPage starts visible and SelectedPage hidden. SelectedPage holds the chapter and level
    /// pages, both hidden, under a shared top bar with a back button.
    /// </summary>
    static void BuildStart()
    {
        UICanvasManager ui = Make("UICanvas", null, typeof(UICanvasManager)).GetComponent<UICanvasManager>();
        RatingPanelManager rating = Rating();
        Make("Background", ui.transform);
        GameObject start = Make("StartPage", ui.transform);
        GameObject selected = Hidden("SelectedPage", ui.transform, typeof(SelectedPageController));
        Btn("StartButton", start.transform, ui.ShowSelectedPage);
        Btn("PlayButton", start.transform, ui.EnterGameScene);
        // GetChild(1) is the RatingPanel made by Rating.
        Btn("RateButton", start.transform, ui.OnRatingClick, () => rating.transform.GetChild(1).gameObject.SetActive(true));
        Btn("QuitButton", start.transform, ui.QuitApp);
        Btn("StoreButton", start.transform, ui.GoFacebook);
        StartPageSetting setting = Make("Setting", start.transform, typeof(Animator), typeof(StartPageSetting)).GetComponent<StartPageSetting>();
        setting.btnAnimator = setting.GetComponent<Animator>();
        Btn("SettingButton", setting.transform, setting.OnSettingBtnClick);

        SelectedPageController pages = selected.GetComponent<SelectedPageController>();
        GameObject top = Make("TopBar", selected.transform);
        pages.topBarBg = Make("TopBarBg", top.transform);
        Btn("BackButton", top.transform, ui.ShowStartPage);

        GameObject chapterPage = Hidden("ChapterPage", selected.transform, typeof(ChapterManager));
        chapterPage.GetComponent<ChapterManager>().totalStarText = Label("TotalStar", chapterPage.transform);
        ResetScrollRect chapterScroll = Make("ChapterScroll", chapterPage.transform, typeof(ScrollRect), typeof(ResetScrollRect)).GetComponent<ResetScrollRect>();
        Transform chapterContent = Content(chapterScroll.GetComponent<ScrollRect>());
        // Eleven slots: ten chapters at indices 0 to 9, each 400 high, and an End item at index
        // 10, placed at (0, -4000).
        chapterScroll.chapterTransform = new RectTransform[11];
        for (int c = 1; c <= 10; c++)
        {
            EachChapter chapter = Make("Chapter" + c, chapterContent, typeof(EachChapter)).GetComponent<EachChapter>();
            chapterScroll.chapterTransform[c - 1] = Item(chapter.gameObject, c - 1, 400);
            chapter.ChapterSreenShot = Make("ChapterImg", chapter.transform, typeof(Image), typeof(ChapterImgHandler)).GetComponent<Image>();
            Label("ChapterStar", Make("Stars", chapter.transform).transform);
            GameObject marks = Make("LevelSymbols", chapter.transform);
            // Each chapter gets ten level marks, each holding a Pass image.
            for (int l = 1; l <= 10; l++) Img("Pass", Make("Mark" + l, marks.transform).transform);
            chapter.chapterName = Label("ChapterName", chapter.transform);
            chapter.lockImgGO = Img("Lock", chapter.transform, typeof(LockImgHandler));
            Make("LockIcon", chapter.lockImgGO.transform);
            Label("Notice", Make("LockNotice", chapter.lockImgGO.transform).transform).text = "收集足够星星解锁";
            chapter.passSymbolGO = Img("PassSymbol", chapter.transform);
            chapter.StarNeeded = Label("StarNeeded", chapter.transform);
        }
        chapterScroll.chapterTransform[10] = Item(Make("End", chapterContent), 10, 400);

        LevelsManager levels = Hidden("LevelPage", selected.transform, typeof(LevelsManager)).GetComponent<LevelsManager>();
        levels.chapterName = Label("ChapterName", levels.transform);
        levels.starCountText = Label("StarCount", levels.transform);
        levels.passedLevelText = Label("PassedLevel", levels.transform);
        Btn("BackButton", levels.transform, pages.EnterChapterPanel);
        ResetLevelScroll levelScroll = Make("LevelScroll", levels.transform, typeof(ScrollRect), typeof(ResetLevelScroll)).GetComponent<ResetLevelScroll>();
        Transform levelContent = Content(levelScroll.GetComponent<ScrollRect>());
        // Ten level tiles, each 300 high, so Level10 sits at (0, -2700).
        levelScroll.levelsTransform = new RectTransform[10];
        for (int l = 1; l <= 10; l++)
        {
            EachLevel tile = Make("Level" + l, levelContent, typeof(EachLevel)).GetComponent<EachLevel>();
            levelScroll.levelsTransform[l - 1] = Item(tile.gameObject, l - 1, 300);
            // LevelClickHandler sits on Button inside Frame, two levels under the tile.
            Make("Button", Make("Frame", tile.transform).transform, typeof(LevelClickHandler));
            Img("PassImg", tile.transform);
            Label("Number", tile.transform);
            tile.levelScreenshot = Make("Screenshot", tile.transform, typeof(Image)).GetComponent<Image>();
            Make("Shadow", tile.transform);
            Make("StarsBg", tile.transform);
            for (int s = 1; s <= 3; s++) Img("Star" + s, tile.transform);
        }
    }

    static void BuildGame()
    {
        // The controllers are linked through fields: GameController reaches DrawingManager through
        // its InkController, and uses that path to disable drawing once a level ends.
        GameController game = Make("GameController", null, typeof(GameController)).GetComponent<GameController>();
        DrawingManager drawing = Make("DrawingManager", null, typeof(DrawingManager)).GetComponent<DrawingManager>();
        game.inkController = Make("InkController", null, typeof(InkController)).GetComponent<InkController>();
        game.inkController.drawingManager = drawing;
        Make("ObstacleManager", null, typeof(ObstacleManager));
        game.screenShotCapture = Make("ScreenShotCapture", null, typeof(ScreenShotCapture)).GetComponent<ScreenShotCapture>();
        Make("Adjustment", null, typeof(Adjustment));
        FixSprite fix = Make("FixSprite", null, typeof(FixSprite)).GetComponent<FixSprite>();
        fix.ObstacleFixedPointSprite = Hidden("FixedPointSprite", fix.transform, typeof(SpriteRenderer));
        fix.ObstacleFixedPointSprite.GetComponent<SpriteRenderer>().sprite = Blank("fixed_point");
        RatingPanelManager rating = Rating();
        Make("ReturnBar", null, typeof(ReturnBarAdjuster));

        GameUIController ui = Make("GameUI", null, typeof(GameUIController)).GetComponent<GameUIController>();
        ui.inkController = game.inkController;
        ui.eitorEdges = Make("Edges", null, typeof(EdgeCollider2D));
        GameObject topMenu = Make("TopMenu", ui.transform);
        ui.topMenu = (RectTransform)topMenu.transform;
        ui.levelLable = Label("LevelLabel", topMenu.transform);
        Btn("RestartButton", topMenu.transform, ui.RestartInEditor);
        Btn("HomeButton", topMenu.transform, ui.demoOnHomeClick);
        // The hint button gets an Image added after creation, kept as HintIconInTopBar, with two
        // Blank sprites as the with-video and without-video icons.
        ui.HintIconInTopBar = Btn("HintButton", topMenu.transform, ui.getHintViaVideoAdsInGame).AddComponent<Image>();
        ui.HintIconWithVideo = Blank("hint_video");
        ui.HintIconWithoutVideo = Blank("hint");
        ui.highLightHint = Img("HighLightHint", topMenu.transform);
        // Img leaves objects active, so this highlight, and RateBg below, are switched off
        // explicitly.
        ui.highLightHint.SetActive(false);
        ui.adsButtons = new[] { Img("AdsButton", topMenu.transform) };
        GameObject ink = Make("InkContent", ui.transform);
        ui.inkContent = (RectTransform)ink.transform;
        ui.inkBar = Make("InkBar", ink.transform, typeof(Slider)).GetComponent<Slider>();
        ui.inkNumber = Label("InkNumber", ink.transform);
        ui.rateBg = Img("RateBg", ui.transform);
        ui.rateBg.SetActive(false);

        // The win and fail dialogs and the toast start hidden; the win dialog's stars array keeps
        // Star1 to Star3 in order.
        ui.winDialog = Hidden("WinDialog", ui.transform, typeof(WinDialog)).GetComponent<WinDialog>();
        Transform win = ui.winDialog.transform;
        ui.winDialog.levelText = Label("LevelText", win);
        ui.winDialog.stars = new[] { Img("Star1", win), Img("Star2", win), Img("Star3", win) };
        ui.screenShotContainer = Make("ScreenShot", win, typeof(Image)).GetComponent<Image>();
        ui.screenShotTargetPosition = Make("ScreenShotTarget", win);
        Btn("NextButton", win, ui.nextLevel);
        Btn("RestartButton", win, ui.RestartInEditor);
        Btn("HomeButton", win, ui.demoOnHomeClick);
        Btn("HintButton", win, ui.getHintViaVideoAdsInWinDialog);
        ui.failDialog = Hidden("FailDialog", ui.transform, typeof(FailDialog)).GetComponent<FailDialog>();
        Btn("RestartButton", ui.failDialog.transform, ui.RestartInEditor);
        Btn("HomeButton", ui.failDialog.transform, ui.demoOnHomeClick);
        Btn("HintButton", ui.failDialog.transform, ui.getHintViaVideoAdsInFailDialog);
        ui.toast = Hidden("Toast", ui.transform, typeof(Toast)).GetComponent<Toast>();
        ui.toast.infoText = Label("Info", ui.toast.transform);

        // Only built when screenshots is on; its UIs list holds the GameUI object.
        if (screenshots) Make("ScreenShotHelper", null, typeof(ScreenShotHelper)).GetComponent<ScreenShotHelper>().UIs = new[] { ui.gameObject };
        GameObject level = LevelPrefab();
        // One prefab object is registered under every name from 关卡_1 up to the count
        // GameDataManager reports, so the name GameController.Start loads exists for each level
        // index. This needs GameDataManager.instance at build time.
        for (int i = 1; i <= GameDataManager.instance.getLevelCount(); i++) Resources.Register("关卡_" + i, level);
    }

    /// <summary>
    /// The level count is fixed at 10; the tile prefab is made through Engine.Asset, and each
    /// tile's Button calls that tile's onClick.
    /// </summary>
    static void BuildDemo()
    {
        Demo.LevelController controller = Make("LevelController", null, typeof(Demo.LevelController)).GetComponent<Demo.LevelController>();
        controller.levelsContainer = Make("Levels", null);
        controller.levelCount = 10;
        controller.levelPrefab = Engine.Asset(() =>
        {
            Demo.Level tile = Make("Level", null, typeof(Button), typeof(Demo.Level)).GetComponent<Demo.Level>();
            tile.levelIndexText = Label("Number", tile.transform);
            tile.GetComponent<Button>().onClick.AddListener(tile.onClick);
            return tile.gameObject;
        });
    }

    /// <summary>
    /// Adds a SpriteRenderer with the sprite and colour before T, so the obstacle setup can read
    /// the colour back from the renderer.
    /// </summary>
    static T Body<T>(GameObject go, Sprite sprite, Color color) where T : Component
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        renderer.color = color;
        return go.AddComponent<T>();
    }

    /// <summary>One generic level prefab serves every "关卡_N".</summary>
    static GameObject LevelPrefab() => Engine.Asset(() =>
    {
        GameObject cat = new GameObject("Cat", typeof(Rigidbody2D), typeof(Character));
        Body<CircleCollider2D>(cat, Blank("cat"), Color.white);
        // Starts Static; GameController.startPlay sets the level character's body type to Dynamic.
        cat.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        GameObject target = new GameObject("Target", typeof(Target));
        Body<BoxCollider2D>(target, Blank("target"), Color.white);
        GameObject pen = Hidden("Pen", null, typeof(SpriteRenderer), typeof(PenController));

        GameObject root = new GameObject("Level", typeof(Level), typeof(LevelInEditor), typeof(TutorialSetting));
        Level level = root.GetComponent<Level>();
        level.characterPrefab = cat;
        level.targetPrefab = target;
        level.tutorialPen = pen;
        level.characterPosition = new GameObject("CharacterPosition").transform;
        level.characterPosition.SetParent(root.transform);
        level.characterPosition.position = new Vector3(-2, 2);
        level.targetPosition = new GameObject("TargetPosition").transform;
        level.targetPosition.SetParent(root.transform);
        level.targetPosition.position = new Vector3(2, -3);
        level.tutorialSetting = root.GetComponent<TutorialSetting>();
        Transform tutorial = new GameObject("Tutorial").transform;
        tutorial.SetParent(root.transform);
        // Forty dashes run diagonally from (-2, 1), stepping 0.1 right and 0.05 down, so Dash40
        // sits at (1.9, -0.95). GameController derives the ink limit from this count of 40.
        level.tutorialSetting.allDashed = new SpriteRenderer[40];
        for (int i = 0; i < 40; i++)
        {
            GameObject dash = new GameObject("Dash" + (i + 1), typeof(SpriteRenderer));
            dash.transform.SetParent(tutorial);
            dash.transform.position = new Vector3(-2 + i * 0.1f, 1 - i * 0.05f);
            dash.SetActive(false);
            level.tutorialSetting.allDashed[i] = dash.GetComponent<SpriteRenderer>();
        }

        // One PhysicsMaterial2D is shared by both colliders and both obstacles.
        PhysicsMaterial2D material = new PhysicsMaterial2D { name = "obstacle" };
        GameObject green = new GameObject("GreenObstacle");
        green.transform.SetParent(root.transform);
        Obstacle greenObstacle = Body<GreenObstacle>(green, Blank("square"), new Color(0.2f, 0.8f, 0.2f));
        green.AddComponent<BoxCollider2D>().sharedMaterial = material;
        GameObject yellow = new GameObject("Obstacle", typeof(Rigidbody2D));
        yellow.transform.SetParent(root.transform);
        yellow.transform.position = new Vector3(0, -1);
        Obstacle yellowObstacle = Body<Obstacle>(yellow, Blank("circle"), new Color(1, 0.8f, 0));
        yellow.AddComponent<CircleCollider2D>().sharedMaterial = material;
        // Both obstacles get the same setup; the type colour is read back from the renderer: (0.2,
        // 0.8, 0.2) for green, (1, 0.8, 0) for yellow.
        foreach ((Obstacle obstacle, ObstacleShape shape, ObstacleType type) in new[] { (greenObstacle, ObstacleShape.Square, ObstacleType.Green), (yellowObstacle, ObstacleShape.Circle, ObstacleType.Yellow) })
        {
            obstacle.shape = shape;
            obstacle.obstacleType = type;
            obstacle.obstacleTypeColor = obstacle.GetComponent<SpriteRenderer>().color;
            obstacle.physicsMaterial2D = material;
            obstacle.polygonMeshMaterial = new Material { name = "polygon" };
            obstacle.squareSprite = Blank("square");
            obstacle.circleSprite = Blank("circle");
        }
        // The fixed point sits at (0, -1), like the yellow obstacle, and its ObstacleFixedPoint
        // targets that obstacle's Rigidbody2D.
        GameObject fixedPoint = new GameObject("FixedPoint", typeof(SpriteRenderer), typeof(HingeJoint2D), typeof(ObstacleFixedPoint));
        fixedPoint.transform.SetParent(root.transform);
        fixedPoint.transform.position = new Vector3(0, -1);
        fixedPoint.GetComponent<ObstacleFixedPoint>().targetRigidbody2D = yellow.GetComponent<Rigidbody2D>();
        return root;
    });
}
