// The main scene, built in code as Unity would load it from its scene file: every object that the
// scripts look up by name or hold in a field, with the components that they read. Art is blank.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene
{
    /// <summary>
    /// Each name becomes a planet prefab with specialCircleIndex 0 and specialOder 0, and the
    /// resulting list goes to BlockFactory as needUnlockBlockPrefabs in this same order.
    /// </summary>
    static readonly string[] Galaxy = {
        "Kepler-22b", "Alpha Centauri Bb", "55Cancrie", "Alpha Centauri A3", "Kepler 186f", "Kapteyn b",
        "Kepler 20f", "UCF 1.01", "HAT P 11b", "Alpha Centauri B 4", "Kepler 7B", "HD 40307 g", "Gliese 832c",
        "W.L.80061", "CFBDSIR2149", "HD 85512 b", "OGLE 2005 BLG 390Lb", "YT1977 0520", "NGC 7293", "Blackhole" };
    /// <summary>
    /// Each name becomes a prefab with specialCircleIndex 1 and specialOder one past its index, so
    /// Mercury gets 1 and Pluto 9; the end banner also takes one sprite per name, in this order.
    /// </summary>
    static readonly string[] Solar = { "Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto" };

    /// <summary>
    /// Build sets this, and the panel builders and Session.Screen read it. Screen treats each
    /// direct child of this object as a panel, so anything parented straight to the Canvas is
    /// listed on its own. It stays null until Build has run.
    /// </summary>
    public static GameObject Canvas;

    /// <summary>Clears the world, builds the scene and wakes it; the first frame is the host's.</summary>
    public static void Build()
    {
        Host.BeginScene();
        // This is set before any component is added, so a script that reads the platform while
        // waking already sees Android.
        Application.platform = RuntimePlatform.Android;

        GameObject camera = Make("Main Camera", null);
        // With orthographicSize 5 the view is 10 world units tall, so at camera y 3 it spans from
        // y -2 to y 8. That covers the Circle at 5.5 and the sun at about 2.
        camera.transform.position = new Vector3(0, 3, -10);
        Camera cam = camera.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5;

        List<GameObject> galaxyPrefabs = new List<GameObject>();
        // For example, Planet("Kepler-22b", 0, 0) gives a Block named Kepler-22b on circle index 0
        // with order 0.
        foreach (string name in Galaxy) galaxyPrefabs.Add(Planet(name, 0, 0));
        List<GameObject> solarPrefabs = new List<GameObject>();
        // The i + 1 makes the order start at 1: Solar[0], Mercury, gets order 1 and Solar[8],
        // Pluto, gets 9.
        for (int i = 0; i < Solar.Length; i++) solarPrefabs.Add(Planet(Solar[i], 1, i + 1));
        // This item is registered under the name BlockItem, not stored in any field, so code
        // reaches it by that name.
        Host.RegisterResource("BlockItem", BlockItem());

        // The Canvas is centred at half its own size, so with a centred pivot it spans 0 to 1080
        // across and 0 to 1920 up. Every panel below is placed as an offset from its middle.
        Canvas = Ui("Canvas", null, 540, 960, 1080, 1920);
        Canvas.AddComponent<Canvas>();
        // The Canvas component is fetched back here because ResumeCountDown and the planet list
        // items need the component, not the object.
        Canvas canvas = Canvas.GetComponent<Canvas>();

        // The world: the sun with the player, built first so that its parts start before Common hides it.
        GameObject initObj = Make("InitObj", null);
        initObj.AddComponent<Animator>();
        InitObj init = initObj.AddComponent<InitObj>();
        GameObject splash = Make("SplashSun", initObj);
        // SunRing uses the same local position, so the ring's 0.8 collider is centred on the
        // splash sun.
        splash.transform.localPosition = new Vector3(0, 2.015f, 0);
        splash.AddComponent<SpriteRenderer>().sprite = new Sprite("splash", 2, 2);
        splash.AddComponent<Animator>();
        splash.AddComponent<ParticleBlink>();
        init.splashSun = splash;
        init.popout = Make("Popout", initObj).AddComponent<ParticleSystem>();
        GameObject ring = Make("SunRing", initObj);
        ring.transform.localPosition = new Vector3(0, 2.015f, 0);
        ring.AddComponent<CircleCollider2D>().radius = 0.8f;
        SunOutCircle sunOutCircle = ring.AddComponent<SunOutCircle>();
        // The ring points back to InitObj's script, and Player is later given the same ring, so
        // both scripts share this one SunOutCircle.
        sunOutCircle.initObj = init;

        GameObject playerObj = Make("Player", initObj);
        playerObj.AddComponent<Rigidbody2D>();
        // The collider sits on the same object as Player. Block.OnTriggerEnter2D calls
        // GetComponent<Player> on the collider it touches, so this is the collider that planets
        // react to.
        playerObj.AddComponent<CircleCollider2D>().radius = 0.2f;
        // The bodies start before the Player hides two of them.
        GameObject lightPlayer = Body("LightPlayer", playerObj);
        GameObject darkPlayer = Body("DarkPlayer", playerObj);
        GameObject intoSunPlayer = Body("IntoSunPlayer", playerObj);
        Player player = playerObj.AddComponent<Player>();
        // intoSunAnim is an Animator on the Player object itself, not on the IntoSunPlayer body.
        player.intoSunAnim = playerObj.AddComponent<Animator>();
        player.lightPlayer = lightPlayer;
        player.darkPlayer = darkPlayer;
        player.intoSunPlayer = intoSunPlayer;
        player.invincibleObj = Make("Shield", playerObj);
        player.sunOutCircle = sunOutCircle;
        init.player = playerObj;

        GameObject circle = Make("Circle", null);
        // This live Circle is the only one given a position, and the same object is handed to both
        // PlayerFactory.lastCircle and CircleManager.circle.
        circle.transform.position = new Vector3(0, 5.5f, 0);
        circle.AddComponent<SpriteRenderer>().sprite = new Sprite("circle", 3, 3);

        GameObject factories = Make("Factories", null);
        PlayerFactory playerFactory = factories.AddComponent<PlayerFactory>();
        playerFactory.upSpeed = 6;
        playerFactory.gravityScale = 1;
        // The two negative speeds point downward, since world y grows upward, as the camera
        // placement shows.
        playerFactory.dieDownSpeed = -3;
        playerFactory.intoSunSpeed = -0.5f;
        playerFactory.intoSunUpSpeed = 2;
        playerFactory.lastCircle = circle;
        GameObject nextCircle = Make("Circle", null);
        nextCircle.AddComponent<SpriteRenderer>().sprite = new Sprite("circle", 3, 3);
        // The second Circle gets no position. It serves only as PlayerFactory's objectPrefab,
        // separate from the live Circle above.
        Host.MakePrefab(nextCircle);
        playerFactory.objectPrefab = nextCircle;
        CircleManager circleManager = factories.AddComponent<CircleManager>();
        circleManager.circle = circle;
        BlockFactory blockFactory = factories.AddComponent<BlockFactory>();
        blockFactory.needUnlockBlockPrefabs = galaxyPrefabs;
        blockFactory.specialBlockPrefabs = solarPrefabs;
        // Achievement sits on Factories. Its Awake stores it in the static instance, and
        // CommitAchievements is reached through that instance.
        factories.AddComponent<Achievement>();

        GameObject audio = Make("AudioManager", null);
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        // Three separate AudioSources are added to one object, and each goes to its own field by
        // name through Set.
        Set(audioManager, "uiAudioSource", audio.AddComponent<AudioSource>());
        Set(audioManager, "objAudioSource", audio.AddComponent<AudioSource>());
        Set(audioManager, "backGroundAudioSource", audio.AddComponent<AudioSource>());
        // Each string is used both as the field name on AudioManager and as the clip's own name.
        // Renaming one here without renaming the field makes Set throw.
        foreach (string clip in new[] { "backGroundAudio", "playerClickAudio", "playerKnockDieAudio", "playerBurnDieAudio",
            "galaxyLightAudio", "getEnergyAudio", "coldCountDownAudio", "clickButtonAudio", "startButtonClickAudio", "planetUnlockAudio" })
            Set(audioManager, clip, new AudioClip(clip));

        // The UI.
        GameObject startPanel = Ui("StartPanel", Canvas, 0, 0, 1080, 1920);
        Button(startPanel, "ButtonStart", 0, -300);
        Button(startPanel, "ButtonSetting", 400, 800);
        // StartText is parented to the Canvas, not to StartPanel, so Screen lists it as a panel of
        // its own and it can be shown or hidden apart from the start buttons.
        GameObject startText = Ui("StartText", Canvas, 0, 300, 600, 100);
        Label(startText, "Text", "GO");

        GameObject currentPanel = Ui("CurrentPanel", Canvas, 0, 0, 1080, 1920);
        // The score label starts at "0", so Screen shows "Score: 0" while this panel is active.
        // Labels that start empty stay out of Screen until a script fills them.
        currentPanel.AddComponent<CurrentController>().missionScore = Label(currentPanel, "Score", "0");
        GameObject pauseButton = Button(currentPanel, "ButtonPause", -450, 850);
        CurrentButtonController currentButtons = currentPanel.AddComponent<CurrentButtonController>();
        currentButtons.anim = currentPanel.AddComponent<Animator>();
        GameObject shield = Ui("ShieldMark", currentPanel, 450, 850, 80, 80);
        GameObject noStop = Ui("NoStop", currentPanel, 0, 600, 600, 100);
        NoStopModel noStopModel = noStop.AddComponent<NoStopModel>();
        noStopModel.smoothUpEnglish = Animated(noStop, "SmoothUpEnglish");
        noStopModel.smoothUpChinese = Animated(noStop, "SmoothUpChinese");
        noStopModel.smoothAllEnglish = Animated(noStop, "SmoothAllEnglish");
        noStopModel.smoothAllChinese = Animated(noStop, "SmoothAllChinese");
        GameObject carry = Ui("CarryTime", currentPanel, 0, 750, 400, 80);
        CarryTimeCountDown carryTime = carry.AddComponent<CarryTimeCountDown>();
        // All three time labels start empty, so Screen skips them until CarryTimeCountDown writes
        // to them.
        carryTime.secondText = Label(carry, "Second", "");
        carryTime.millisecondText = Label(carry, "Millisecond", "");
        carryTime.microsecondText = Label(carry, "Microsecond", "");
        carryTime.relatedObj = playerObj;

        GameObject pausePanel = Ui("PausePanel", Canvas, 0, 0, 1080, 1920);
        Button(pausePanel, "ButtonHexagon", 0, 0);
        // ResumeCountDown is a direct Canvas child, not part of PausePanel, so Screen reports it
        // as its own panel.
        GameObject resume = Ui("ResumeCountDown", Canvas, 0, 0, 200, 200);
        ResumeCountDown resumeCountDown = resume.AddComponent<ResumeCountDown>();
        resumeCountDown.canvas = canvas;
        resumeCountDown.relatedObj = playerObj;
        resumeCountDown.timeText = Label(resume, "Text", "");

        GameObject revivePanel = Ui("RevivePanel", Canvas, 0, 0, 1080, 1920);
        ReviveButtonController revive = revivePanel.AddComponent<ReviveButtonController>();
        // The close button comes first and ButtonVidio second, in this order.
        revive.btnObjList = new List<GameObject> { Button(revivePanel, "ButtonClose", 400, 600), Button(revivePanel, "ButtonVidio", 0, -200) };
        revive.reviveText = Label(revivePanel, "ReviveText", "");
        revive.deadScriptObj = playerObj;
        GameObject reviveTime = Ui("ReviveTimeCountDown", revivePanel, 0, 200, 200, 200);
        revive.reviveTimeCountDown = reviveTime.AddComponent<ReviveTimeCountDown>();
        // The revive countdown's relatedObj is RevivePanel itself, unlike the other countdowns,
        // which take the player; its countDownTime is 5.
        revive.reviveTimeCountDown.relatedObj = revivePanel;
        revive.reviveTimeCountDown.timeText = Label(reviveTime, "Text", "");
        revive.reviveTimeCountDown.countDownTime = 5;

        GameObject endPanel = Ui("EndPanel", Canvas, 0, 0, 1080, 1920);
        EndButtonController end = endPanel.AddComponent<EndButtonController>();
        end.score = Label(endPanel, "TextScore", "");
        end.highestScore = Label(endPanel, "TextBest", "");
        // TextNewBest and TextNewPlanet are bare objects without a Text component, so they never
        // add text to Screen, only their children could.
        end.newText = Ui("TextNewBest", endPanel, 0, 500, 200, 60);
        end.newPlanet = Ui("TextNewPlanet", endPanel, 0, 400, 400, 60);
        GameObject retry = Button(endPanel, "Button", 0, -500);
        GameObject buttonF = Button(endPanel, "Button f", -300, -800);
        end.imageFaceBook = Ui("ImageFaceBook", buttonF, 0, 0, 100, 100);
        end.imageSina = Ui("ImageSina", buttonF, 0, 0, 100, 100);
        GameObject buttonShare = Button(endPanel, "Button share", 300, -800);
        end.imageShare = Ui("ImageShare", buttonShare, 0, 0, 100, 100);
        end.imageWeixin = Ui("ImageWeixin", buttonShare, 0, 0, 100, 100);
        // The list holds nine entries in this order. The three Image entries are Buttons parented
        // to the retry button, so each is also reachable by Click under its own name.
        end.btnObjList = new List<GameObject> { retry, Button(retry, "Image planet", 0, 0), Button(retry, "Image cricle", 0, 0),
            Button(retry, "Image cricle2", 0, 0), Button(endPanel, "Button home", -300, -650), buttonF,
            Button(endPanel, "Button rate", 0, -800), buttonShare, Button(endPanel, "BtnBack", 300, -650) };
        GameObject card = Ui("WxShareCard", endPanel, 0, 0, 600, 400);
        // This cast holds because Ui always adds a RectTransform.
        end.wxShareRectTrans = (RectTransform)card.transform;
        end.wxScore = Label(card, "WxScore", "");
        end.wxHighestScore = Label(card, "WxBest", "");
        GameObject banner = Ui("EndBanner", endPanel, 0, 200, 600, 200);
        EndBannerController endBanner = banner.AddComponent<EndBannerController>();
        endBanner.TextName = Label(banner, "TextName", "");
        endBanner.TextName.gameObject.AddComponent<LocalizatronText>();
        endBanner.image = Ui("Image", banner, 0, 0, 200, 200);
        endBanner.image.AddComponent<Image>();
        endBanner.itemList = new List<Sprite>();
        // The Sprite constructor here takes only a name, one per Solar entry, in the same order as
        // the Solar prefabs.
        foreach (string name in Solar) endBanner.itemList.Add(new Sprite(name));
        GameObject sightArea = Ui("SightArea", endPanel, 0, -100, 800, 400);
        SightBtnController sight = sightArea.AddComponent<SightBtnController>();
        sight.btnTransform = Ui("SightBtn", sightArea, 0, 0, 120, 120).transform;
        sight.sightTransform = Ui("Sight", sightArea, 0, 0, 120, 120).transform;
        sight.anim = sightArea.AddComponent<Animator>();

        GameObject planetPanel = BuildPlanetPanel(canvas);

        GameObject settingPanel = Ui("SettingPanel", Canvas, 0, 0, 1080, 1920);
        SettingButtonController setting = settingPanel.AddComponent<SettingButtonController>();
        Button(settingPanel, "ButtonClose", 400, 800);
        Button(settingPanel, "ButtonCloseIAP", 0, 200);
        GameObject sound = Button(settingPanel, "ButtonSound", 0, 0);
        // The image under ButtonSound starts inactive, so Screen and GameObject.Find skip it until
        // a script turns it on.
        Ui("Image", sound, 0, 0, 100, 100).SetActive(false);
        setting.buttonAd = Button(settingPanel, "ButtonAD", 0, -200);
        // IapSlot is a plain object with no Button, so Click cannot press it.
        setting.buttonIap = Ui("IapSlot", settingPanel, 0, -400, 100, 100);
        Button(settingPanel, "ButtonGlory", 0, -600);

        BuildGallery();
        BuildCarousel(cam);

        GameObject guide = Ui("NewGuide", Canvas, 0, 0, 1080, 1920);
        guide.AddComponent<Animator>();
        NewGuideModel guideModel = guide.AddComponent<NewGuideModel>();
        // Hint gives each hint a CN child and an EN child, each holding a label named Text that
        // shows the hint's own name, for example "Text: TapText".
        guideModel.hotText = Hint(guide, "HotText");
        guideModel.tapText = Hint(guide, "TapText");
        guideModel.avoidText = Hint(guide, "AvoidText");
        guideModel.targetText = Hint(guide, "TargetText");
        guideModel.rechargeText = Hint(guide, "RechargeText");
        guideModel.timeText = Hint(guide, "TimeText");
        GameObject guideBlock = Make("GuideBlock", null);
        guideBlock.transform.position = new Vector3(-2, 4.2f, 0);
        guideBlock.AddComponent<SpriteRenderer>().sprite = new Sprite("guideBlock", 0.6f, 0.6f);
        guideBlock.AddComponent<CircleCollider2D>().radius = 0.3f;
        // A Block with no circle returns early from Update, so GuideBlock stays where it is placed
        // here until Turn is called. Its 0.3 trigger still reacts to the player when it is active.
        guideBlock.AddComponent<Block>();
        guideBlock.AddComponent<NewGuideBlock>();
        // The block is switched off only after all its components are added. It stays hidden until
        // the guide turns it on.
        guideBlock.SetActive(false);
        guideModel.block = guideBlock;
        guideModel.energyBall = Make("EnergyBall", null);
        guideModel.newGuideCircle = Make("GuideCircle", null);
        guideModel.player = player;
        // Player and NewGuideModel hold each other, and both links have to be set for the guide to
        // reach the player and the player to reach the guide.
        player.newGuideModel = guideModel;

        GameObject common = Make("Common", null);
        Common commonScript = common.AddComponent<Common>();
        // The fonts go in by field name through Set, as with the audio fields.
        Set(commonScript, "CN_Font", new Font("CN_Font"));
        Set(commonScript, "EN_Font", new Font("EN_Font"));
        commonScript.noStopModel = noStopModel;
        commonScript.initObj = initObj;

        GameObject uiObj = Make("UIManager", null);
        UIManager ui = uiObj.AddComponent<UIManager>();
        ui.startPanel = startPanel;
        ui.startText = startText;
        ui.currentPanel = currentPanel;
        ui.pauseButton = pauseButton;
        ui.pausePanel = pausePanel;
        ui.resumeCountDown = resumeCountDown;
        ui.reviveButtonController = revive;
        ui.carryTimeCountDown = carryTime;
        ui.shield = shield;
        ui.endPanel = endPanel;
        ui.endButtonController = end;
        ui.endBannerController = endBanner;
        ui.planetPanel = planetPanel;
        // This finds the PlanetButtonController that BuildPlanetPanel added to the panel's root.
        ui.planetButtonController = planetPanel.GetComponent<PlanetButtonController>();
        ui.settingPanel = settingPanel;
        ui.settingButtonController = setting;
        ui.player = player;

        Host.EndScene();
    }

    static GameObject BuildPlanetPanel(Canvas canvas)
    {
        // The panel goes under the static Canvas object, while the canvas parameter is the
        // component handed to the list items.
        GameObject panel = Ui("PlanetPanel", Canvas, 0, 0, 1080, 1920);
        PlanetButtonController buttons = panel.AddComponent<PlanetButtonController>();
        buttons.starAnim = panel.AddComponent<Animator>();
        // The name keeps a trailing space. A click command must include that space, because Do
        // passes on the rest of the line as typed.
        GameObject share = Button(panel, "ButtonShare ", 300, -850);
        buttons.imageShare = ShareImage(share, "ImageShare");
        buttons.imageWeixin = ShareImage(share, "ImageWeixin");
        // The six entries stay in this order. Each Solar and Galaxy button has a select or
        // unselect twin at the same spot.
        buttons.btnObjList = new List<GameObject> { Button(panel, "SolarBtn", -200, 850), Button(panel, "SolarBtnSelect", -200, 850),
            Button(panel, "GalaxyBtn", 200, 850), Button(panel, "GalaxyBtnUnSelect", 200, 850), share, Button(panel, "ButtonBack", -300, -850) };

        GameObject galaxyView = Ui("GalaxyView", panel, 0, 0, 1080, 1500);
        GameObject galaxyList = Ui("GalaxyList", galaxyView, 0, 0, 1080, 1500);
        // With 3 columns of 300 and a spacing of 20, a row takes 3×300 + 2×20 = 940 of the list's
        // 1080 width.
        Grid(galaxyList, 3, new Vector2(300, 300), 20);
        GalaxyPlanetListController galaxy = galaxyList.AddComponent<GalaxyPlanetListController>();
        galaxy.planetButtonController = buttons;
        GameObject item = ListItem(galaxyList, "Item");
        item.AddComponent<Animator>().SetNext("PlanetGalaxyItemUnlockIn", "PlanetGalaxyItemUnlockIdle");
        Ui("TextNew", item, 0, 120, 100, 40);
        PlanetItem planetItem = item.AddComponent<PlanetItem>();
        planetItem.upText = InfoCard(item, "UpText");
        planetItem.downText = InfoCard(item, "DownText");
        // These Find paths rely on ListItem having made Obj/RealObj and Obj/Lock, and on TextNew
        // being added first. Moving these lines above those children would make Find return null.
        planetItem.lockObj = item.transform.Find("Obj/Lock").gameObject;
        planetItem.realObj = item.transform.Find("Obj/RealObj").gameObject;
        planetItem.textNew = item.transform.Find("TextNew").gameObject;
        planetItem.outRectTrans = (RectTransform)galaxyList.transform;
        planetItem.canvas = canvas;
        // The item is a hidden template: it is stored as standardItem rather than shown.
        item.SetActive(false);
        galaxy.standardItem = item;

        GameObject solarList = Ui("SolarList", panel, 0, 0, 1080, 1500);
        // With 2 columns of 500 and a spacing of 20, a row takes 1020 of the 1080 width. SolarList
        // sits directly in the panel, unlike GalaxyList, which sits inside GalaxyView.
        Grid(solarList, 2, new Vector2(500, 280), 20);
        SolarListController solar = solarList.AddComponent<SolarListController>();
        solar.standardLeftItem = SolarItemTemplate(solarList, "LeftItem", canvas);
        solar.standardRightItem = SolarItemTemplate(solarList, "RightItem", canvas);
        buttons.galaxyPlanetListController = galaxy;
        buttons.solarListController = solar;
        return panel;
    }

    /// <summary>
    /// This builds the same list item as the galaxy one, minus the Animator, TextNew and RealObj
    /// link, and returns it hidden.
    /// </summary>
    static GameObject SolarItemTemplate(GameObject list, string name, Canvas canvas)
    {
        GameObject item = ListItem(list, name);
        SolarItem solarItem = item.AddComponent<SolarItem>();
        solarItem.upText = InfoCard(item, "UpText");
        solarItem.downText = InfoCard(item, "DownText");
        solarItem.lockObj = item.transform.Find("Obj/Lock").gameObject;
        solarItem.outRectTrans = (RectTransform)list.transform;
        solarItem.canvas = canvas;
        item.SetActive(false);
        return item;
    }

    static void BuildGallery()
    {
        GameObject panel = Ui("BlockPanel", Canvas, 0, 0, 1080, 1920);
        BlockButtonController buttons = panel.AddComponent<BlockButtonController>();
        buttons.level = Label(panel, "Level", "");
        buttons.accScore = Label(panel, "AccScore", "");
        Button(panel, "Back", -400, 850);
        GameObject back = Ui("BlockListBack", panel, 0, 0, 1080, 1500);
        GameObject list = Ui("BlockList", back, 0, 0, 1080, 1500);
        // With 4 columns of 250 and a spacing of 10, a row takes 4×250 + 3×10 = 1030, and each
        // cell matches BlockItem's 250 size.
        Grid(list, 4, new Vector2(250, 250), 10);
        list.AddComponent<BlockListController>();
    }

    static void BuildCarousel(Camera cam)
    {
        GameObject panel = Ui("OtherPlanetPanel", Canvas, 0, 0, 1080, 1920);
        OtherPlanetBtnController buttons = panel.AddComponent<OtherPlanetBtnController>();
        buttons.canvasGroup = panel.AddComponent<CanvasGroup>();
        GameObject share = Button(panel, "ButtonShareOther", 300, -850);
        buttons.imageShare = ShareImage(share, "ImageShare");
        buttons.imageWeixin = ShareImage(share, "ImageWeixin");

        GameObject viewport = Ui("Viewport", panel, 0, 0, 1080, 1200);
        GameObject items = Ui("Items", viewport, 0, 0, 1080, 1200);
        // InitItem is a hidden template placed next to Items inside Viewport, not inside Items.
        GameObject template = Ui("InitItem", viewport, 0, 0, 1080, 1200);
        Ui("InitObj", template, 0, 0, 400, 400);
        Ui("Image", template, 0, 0, 400, 400);
        Label(template, "Text Name", "");
        Label(template, "Text Number", "");
        // This label name keeps its trailing space as written.
        Label(template, "Text Energy ", "");
        GameObject intro = Ui("Introduction", template, 0, -400, 800, 200);
        GameObject introOut = Ui("IntroOut", intro, 0, 0, 800, 200);
        Label(introOut, "TextIntroduction", "");
        template.SetActive(false);

        OtherPlanetListController list = panel.AddComponent<OtherPlanetListController>();
        list.mainCamera = cam;
        list.buttonPre = Button(panel, "ButtonLeft", -480, 0);
        // The arrows at ±480 sit near the edges of the 1080-wide panel, whose half width is 540.
        // The same two objects are put into btnObjList as well.
        list.buttonNext = Button(panel, "ButtonRight", 480, 0);
        // Because the panel has a CanvasGroup, Click refuses these buttons whenever its
        // interactable is off.
        list.btnObjList = new List<GameObject> { list.buttonPre, list.buttonNext };
        list.itemList = items;
        list.outTransform = (RectTransform)viewport.transform;
        list.initItem = template;
        list.anim = panel.AddComponent<Animator>();
        list.parentPanelController = buttons;
        // The list controller and its panel controller hold each other.
        buttons.otherPlanetListController = list;
    }

    // A planet prefab named as in block.json: Block, collider, Animator and sprite children, one of
    // them in a group without a sprite of its own.
    static GameObject Planet(string name, int circleIndex, int order)
    {
        GameObject planet = Make(name, null);
        planet.AddComponent<CircleCollider2D>().radius = 0.3f;
        planet.AddComponent<Animator>();
        Block block = planet.AddComponent<Block>();
        block.specialCircleIndex = circleIndex;
        block.specialOder = order;
        GameObject sprites = Make("Sprites", planet);
        GameObject body = Make("Body", sprites);
        body.AddComponent<SpriteRenderer>().sprite = new Sprite(name, 0.6f, 0.6f);
        // With sortingOrder 1, the body is drawn above the glow and the band, which keep the
        // default 0.
        body.GetComponent<SpriteRenderer>().sortingOrder = 1;
        GameObject glow = Make("Glow", sprites);
        // The glow is 0.8 wide against the body's 0.6, so it rims the body.
        glow.AddComponent<SpriteRenderer>().sprite = new Sprite(name + "Glow", 0.8f, 0.8f);
        GameObject band = Make("Band", Make("Ring", sprites));
        band.AddComponent<SpriteRenderer>().sprite = new Sprite(name + "Ring", 1f, 0.3f);
        // The prefab is made only after all its children exist.
        Host.MakePrefab(planet);
        return planet;
    }

    static GameObject BlockItem()
    {
        // The item is 250×250, the same as a BlockList grid cell.
        GameObject item = Ui("BlockItem", null, 0, 0, 250, 250);
        Ui("Image", item, 0, 0, 200, 200);
        Label(item, "Text", "");
        Host.MakePrefab(item);
        return item;
    }

    static GameObject Body(string name, GameObject player)
    {
        // Each body gets a PlayerSub, a Trail particle system under Particles, and four 0.4 sprite
        // children, each named after its field.
        GameObject body = Make(name, player);
        PlayerSub sub = body.AddComponent<PlayerSub>();
        GameObject particles = Make("Particles", body);
        Make("Trail", particles).AddComponent<ParticleSystem>();
        sub.square = Sprite(body, "Square");
        sub.downCircle = Sprite(body, "DownCircle");
        sub.tail = Sprite(body, "Tail");
        sub.squareGlow = Sprite(body, "SquareGlow");
        return body;
    }

    static GameObject ListItem(GameObject list, string name)
    {
        // The item is 300×300, the same as a galaxy grid cell. The title labels sit 120 below its
        // centre, while RealObj and Lock overlap inside Obj.
        GameObject item = Ui(name, list, 0, 0, 300, 300);
        GameObject titleText = Ui("TitleText", item, 0, -120, 300, 60);
        Label(titleText, "Title", "");
        Label(titleText, "Number", "");
        GameObject obj = Ui("Obj", item, 0, 0, 200, 200);
        Ui("RealObj", obj, 0, 0, 200, 200);
        Ui("Lock", obj, 0, 0, 200, 200);
        return item;
    }

    static void Grid(GameObject list, int columns, Vector2 cellSize, float spacing)
    {
        GridLayoutGroup grid = list.AddComponent<GridLayoutGroup>();
        grid.constraintCount = columns;
        grid.cellSize = cellSize;
        // The spacing is set the same in both directions.
        grid.spacing = new Vector2(spacing, spacing);
    }

    static GameObject InfoCard(GameObject item, string name)
    {
        GameObject card = Ui(name, item, 0, 0, 400, 300);
        card.AddComponent<Animator>();
        Label(card, "Title", "").gameObject.AddComponent<LocalizatronText>();
        Label(card, "Info", "").gameObject.AddComponent<LocalizatronText>();
        // Cards start hidden, and both of their labels carry LocalizatronText.
        card.SetActive(false);
        return card;
    }

    static GameObject ShareImage(GameObject button, string name)
    {
        GameObject image = Ui(name, button, 0, 0, 100, 100);
        // Image and ImageDisable overlap exactly inside the share image.
        Ui("Image", image, 0, 0, 100, 100);
        Ui("ImageDisable", image, 0, 0, 100, 100);
        return image;
    }

    static GameObject Hint(GameObject guide, string name)
    {
        GameObject hint = Ui(name, guide, 0, 0, 600, 100);
        Label(Animated(hint, "CN"), "Text", name);
        Label(Animated(hint, "EN"), "Text", name);
        return hint;
    }

    static GameObject Animated(GameObject parent, string name)
    {
        GameObject obj = Ui(name, parent, 0, 0, 600, 100);
        obj.AddComponent<Animator>();
        return obj;
    }

    static GameObject Sprite(GameObject parent, string name)
    {
        GameObject obj = Make(name, parent);
        // The sprite takes the object's name and is 0.4 units on each side.
        obj.AddComponent<SpriteRenderer>().sprite = new Sprite(name, 0.4f, 0.4f);
        return obj;
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject obj = new GameObject(name);
        // Passing false keeps the local values as given. Objects made with no parent stay at the
        // root.
        if (parent != null) obj.transform.SetParent(parent.transform, false);
        return obj;
    }

    static GameObject Ui(string name, GameObject parent, float x, float y, float width, float height)
    {
        GameObject obj = Make(name, parent);
        RectTransform rect = obj.AddComponent<RectTransform>();
        // x and y are offsets from the parent, and width and height go into sizeDelta.
        rect.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(width, height);
        return obj;
    }

    static GameObject Button(GameObject parent, string name, float x, float y)
    {
        // Buttons default to 160×100. Click needs the Button component, while the Image gives the
        // button its face.
        GameObject obj = Ui(name, parent, x, y, 160, 100);
        obj.AddComponent<Image>();
        obj.AddComponent<Button>();
        return obj;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        // Each label is a 300×60 child centred on its parent. The Text is returned rather than the
        // object, so callers can store it in Text fields.
        Text label = Ui(name, parent, 0, 0, 300, 60).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Set(object target, string field, object value)
    {
        // Set reaches public or non-public instance fields of the target's runtime type. Private
        // fields declared on a base class are not found. A misspelled name makes GetField return
        // null, and SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
    }
}
