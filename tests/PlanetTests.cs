/*
 * Drives the planet-collecting side of the game end to end through Play, which reinstalls or
 * restarts the scene on a save folder and replays text commands, and then checks the state that
 * GameManager and ResourceManager expose. Most tests first write a save with Saved, so the restart
 * loads a chosen accumulated score and last unlock score; some then play a round through
 * RoundUnlockingTwo. Two kinds of reward are covered. Special solar blocks are owned once their
 * chip count reaches a per-block limit. Galaxy planets unlock as the accumulated score passes the
 * sorted limits in BlockConfig: each is first queued as new, then owned one at a time. Other tests
 * cover the planet panels, the carousel, the guide rounds and shared helpers.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlanetTests
{
    // A restart on a save holding these keys (the guide passed).
    static void Saved(int accScore, int lastUnlock, string language = "en")
    {
        // NewInstall gives a fresh, empty save folder, so keys written by an earlier test cannot
        // leak into this one.
        Play.NewInstall(language);
        ObscuredPrefs.SetInt("accScore", accScore);
        ObscuredPrefs.SetInt("lastGameUnlockAccScore", lastUnlock);
        ObscuredPrefs.SetBool("newGuide", true);
        ObscuredPrefs.SetInt("guideRound", 2);
        // The keys are saved before Restart because Restart reloads ObscuredPrefs and rebuilds the
        // singletons, and the new GameManager then reads these values at start.
        ObscuredPrefs.Save();
        Play.Restart(language);
    }

    /// <summary>
    /// Joins names in list order, so one string assertion checks both which objects are present and
    /// their order.
    /// </summary>
    static string Names(List<GameObject> list) { return string.Join(",", list.Select(o => o.name)); }

    static GameObject Item(string name, System.Type type)
    {
        // A name alone is not enough, because planet art nested inside a list item carries the
        // same name (Obj/RealObj/Mercury). The component type picks the item itself, inactive
        // copies are skipped, and First throws if nothing matches.
        return Host.Objects.First(o => o.name == name && o.activeInHierarchy && o.GetComponent(type) != null);
    }

    static string Touch(string what, GameObject obj)
    {
        Vector3 p = obj.transform.position;
        // Coordinates are written with the invariant culture, so the command uses a dot as its
        // decimal separator whatever the machine's locale.
        return Play.Do(what + " " + p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    // Ends a round on 9 scores from accScore 19 (61): two galaxy planets queued, then the end panel.
    static void RoundUnlockingTwo()
    {
        // The save starts at 19, one below the first limit of 20. The round's 42 points bring the
        // total to 61, passing the limits 20 and 60 but not 100.
        Saved(19, 0);
        Play.Do("click ButtonStart", "wait 3.1");
        for (int i = 0; i < 9; i++) Play.Game.AddScore();
        // CircleKnockDead kills the player directly; ButtonClose declines the revive, and the 3 s
        // wait lets the end panel come up.
        Play.Find<Player>("Player").CircleKnockDead();
        Play.Do("click ButtonClose", "wait 3");
    }

    [Fact]
    public void SolarBlockTouchedByThePlayerAddsChipsUntilItsLimitUnlocksItOnce()
    {
        Saved(0, 0);
        Play.Do("click ButtonStart", "wait 3.1");
        // The prefab is taken from the factory's special list and copied with Instantiate rather
        // than spawned by the factory.
        GameObject mercury = BlockFactory.instance.specialBlockPrefabs.First(o => o.name == "Mercury");
        for (int i = 0; i < 6; i++)
        {
            GameObject block = (GameObject)Object.Instantiate(mercury);
            // Placing each copy on the player lets it be collected within the next short wait.
            block.transform.position = Play.Find<Player>("Player").transform.position;
            Play.Do("wait 0.05");
            // After contact the copy must be out of play: inactive, without a Block, or gone from
            // the host's objects.
            Assert.False(block.activeInHierarchy && block.GetComponent<Block>() != null && Host.Objects.Contains(block));
        }
        // Six touches give only five chips: Mercury's limit is 5, so the sixth is dropped, and the
        // unlock is recorded only once.
        Assert.Equal(5, Play.Game.GetSpecialBlockChipNum("Mercury"));
        Assert.Equal(1, Play.Game.GetOwnedSpecialBlocksNum());
        Assert.Equal(new[] { "Mercury" }, ResourceManager.GetInstance().increasedUnlockSpecialBlockNames);
        Assert.Equal("Mercury", (string)Play.Game.LastSpecialBlockName);
        Assert.Equal("Mercury", UIManager.instance.endBannerController.NextName);

        // The chip count and the last special name are read back from the save after a restart.
        Play.Restart();
        Assert.Equal(5, Play.Game.GetSpecialBlockChipNum("Mercury"));
        Assert.Equal("Mercury", (string)Play.Game.LastSpecialBlockName);
    }

    [Fact]
    public void ChipsStopAtEachLimitAndCountOwnedBlocks()
    {
        Saved(0, 0);
        // The name carries Unity's (Clone) suffix, yet the chips count under Venus; twelve adds
        // stop at Venus's limit of 10.
        for (int i = 0; i < 12; i++) Play.Game.AddSpecialBlockChip("Venus(Clone)", 1);
        for (int i = 0; i < 4; i++) Play.Game.AddSpecialBlockChip("Mercury", 1);
        Assert.Equal(10, Play.Game.GetSpecialBlockChipNum("Venus"));
        // Four of Mercury's five needed chips leave it unowned, so only Venus counts as owned and
        // queued.
        Assert.Equal(4, Play.Game.GetSpecialBlockChipNum("Mercury"));
        Assert.Equal(0, Play.Game.GetSpecialBlockChipNum("Earth"));
        Assert.Equal(1, Play.Game.GetOwnedSpecialBlocksNum());
        Assert.Equal(new[] { "Venus" }, ResourceManager.GetInstance().increasedUnlockSpecialBlockNames);
        Assert.Equal("Venus", (string)Play.Game.LastSpecialBlockName);
    }

    [Fact]
    public void AccumulatedScoreOwnsPlanetsUpToTheLastUnlockAndQueuesNewerOnesThenOwnsThemOneByOne()
    {
        // With a total of 100 and a last unlock of 20, the limits 20, 60 and 100 are all reached.
        // Kepler-22b at 20 is already owned, and the two later planets are queued in limit order.
        Saved(100, 20);
        ResourceManager resources = ResourceManager.GetInstance();
        Assert.Equal("Kepler-22b", Names(resources.OwnedUnlockBlockPrefabs));
        Assert.Equal(new[] { "Alpha Centauri Bb", "55Cancrie" }, resources.IncreasedUnlockBlockNames);
        // The title key is the newest queued planet's name with Intro appended. The next target is
        // 200, the first limit above 100.
        Assert.Equal("55CancrieIntro", resources.BlockTitle);
        Assert.Equal(200, (int)Play.Game.NextLevelScore);

        // AddBlocks(true) leaves the queue's length unchanged.
        resources.AddBlocks(true);
        Assert.Equal(2, resources.IncreasedUnlockBlockNames.Count);
        // Owning one planet moves the head of the queue to the owned list and raises the last
        // unlock score to that planet's limit, 60.
        resources.AddOwnedUnlockBlock();
        Assert.Equal("Kepler-22b,Alpha Centauri Bb", Names(resources.OwnedUnlockBlockPrefabs));
        Assert.Equal(new[] { "55Cancrie" }, resources.IncreasedUnlockBlockNames);
        Assert.Equal(60, (int)Play.Game.LastGameUnlockAccScore);
        Assert.Equal(1, (int)Play.Game.NewUnlockBlockNum);

        // After a restart, both the owned list and the remaining queue are rebuilt from the save.
        Play.Restart();
        resources = ResourceManager.GetInstance();
        Assert.Equal("Kepler-22b,Alpha Centauri Bb", Names(resources.OwnedUnlockBlockPrefabs));
        Assert.Equal(new[] { "55Cancrie" }, resources.IncreasedUnlockBlockNames);
        // Even with the queue cleared, the next AddOwnedUnlockBlock still owns 55Cancrie and moves
        // the last unlock score to 100.
        resources.ClearIncreasedBlockNames();
        resources.AddOwnedUnlockBlock();
        Assert.Equal("Kepler-22b,Alpha Centauri Bb,55Cancrie", Names(resources.OwnedUnlockBlockPrefabs));
        Assert.Equal(100, (int)Play.Game.LastGameUnlockAccScore);
    }

    [Theory]
    [InlineData(20, 60)]
    [InlineData(59, 60)]
    [InlineData(8000, 8000)]
    [InlineData(9000, 8000)]
    public void NextLevelScoreIsTheFirstLimitAboveTheTotalCappedAtTheMax(int accScore, int next)
    {
        // 20 is itself a limit, not above it, so the answer is 60; 59 also gives 60; 8000 is the
        // max, and 9000 is capped to it.
        Saved(accScore, 0);
        Assert.Equal(next, (int)Play.Game.NextLevelScore);
    }

    [Fact]
    public void GameOverQueuesThePlanetsThatTheRoundsScoreReached()
    {
        RoundUnlockingTwo();
        // 61 is the saved 19 plus the round's 42.
        Assert.Equal(61, (int)Play.Game.AccScore);
        Assert.Equal(new[] { "Kepler-22b", "Alpha Centauri Bb" }, ResourceManager.GetInstance().IncreasedUnlockBlockNames);
        Assert.True(Play.Shown("TextNewPlanet"));
        // AddBlocks(false) also keeps both queued planets.
        ResourceManager.GetInstance().AddBlocks(false);
        Assert.Equal(2, ResourceManager.GetInstance().IncreasedUnlockBlockNames.Count);
    }

    [Fact]
    public void PlanetPanelRevealsNewPlanetsOnTapShowsInfoOnHoldSwitchesTabsSharesAndGoesBack()
    {
        RoundUnlockingTwo();
        // BtnBack on the end panel opens the planet panel, where each Number pairs the total 61
        // with one limit.
        string screen = Play.Do("click BtnBack", "wait 1.5");
        Assert.Contains("[PlanetPanel] Number: (61/20) | Number: (61/60) | Number: (61/100)", screen);
        Assert.Contains("does not take input", Play.Do("click ButtonShare "));

        GameObject kepler = Item("Kepler-22b", typeof(PlanetItem));
        // A down and an up on the same spot count as a tap. The tap reveals the first queued
        // planet and makes it owned, and the next queued item then starts its unlock-in animation.
        Touch("down", kepler);
        Touch("up", kepler);
        screen = Play.Do("wait 1.5");
        Assert.Contains("[PlanetPanel] Title: (Kepler-22b) | Number: (61/60)", screen);
        Assert.Equal("Kepler-22b", Names(ResourceManager.GetInstance().OwnedUnlockBlockPrefabs));
        Assert.True(Item("Alpha Centauri Bb", typeof(PlanetItem)).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PlanetGalaxyItemUnlockIn"));

        // A down followed by a move is a hold: it shows the item's DownText info with the planet's
        // title instead of revealing.
        Touch("down", kepler);
        Touch("move", kepler);
        Assert.True(kepler.transform.Find("DownText").gameObject.activeSelf);
        Assert.Equal("Kepler-22b", kepler.transform.Find("DownText/Title").GetComponent<Text>().text);
        Touch("up", kepler);

        // Sharing now works and names the last revealed planet. On the solar tab it stops taking
        // input again, and GalaxyBtnUnSelect returns to the galaxy tab.
        Assert.Contains("asked: share: I just discovered Kepler-22b", Play.Do("click ButtonShare "));
        Play.Do("click SolarBtn");
        Assert.True(Play.Shown("GalaxyBtnUnSelect"));
        Assert.Contains("does not take input", Play.Do("click ButtonShare "));
        Play.Do("click GalaxyBtnUnSelect");
        Assert.True(Play.Shown("SolarBtn"));
        // ButtonBack returns to the end panel with the round's 42 points and removes the planet
        // panel.
        screen = Play.Do("click ButtonBack");
        Assert.Contains("[EndPanel] TextScore: 42", screen);
        Assert.DoesNotContain("[PlanetPanel]", screen);
    }

    [Fact]
    public void SolarListShowsChipsAndUnlockedColoursAndInfoOnHold()
    {
        Saved(0, 0);
        // Fifteen adds take Mercury past its limit of 5, while the single Venus chip leaves Venus
        // at 1 of 10 and locked.
        for (int i = 0; i < 15; i++)
        {
            Play.Game.AddSpecialBlockChip("Mercury", 1);
            Play.Game.AddSpecialBlockChip("Earth", 1);
        }
        Play.Game.AddSpecialBlockChip("Venus", 1);
        // Opens the planet panel without playing a round, then switches to the solar tab.
        UIManager.instance.ActivePlanetPanel(true);
        Play.Do("click SolarBtn");
        GameObject mercury = Item("Mercury", typeof(SolarItem));
        GameObject venus = Item("Venus", typeof(SolarItem));
        Assert.Equal("(Mercury)", mercury.transform.Find("TitleText/Title").GetComponent<Text>().text);
        Assert.False(mercury.transform.Find("Obj/Lock").gameObject.activeSelf);
        Assert.Equal("1/10)", venus.transform.Find("TitleText/Number").GetComponent<Text>().text);
        Assert.True(venus.transform.Find("Obj/Lock").gameObject.activeSelf);
        // The short wait lets the item colours update: unlocked bodies turn white, while locked
        // ones keep a tint.
        Play.Do("wait 0.05");
        Assert.Equal(Color.white, mercury.transform.Find("Obj/RealObj/Mercury/Sprites/Body").GetComponent<Image>().color);
        Assert.NotEqual(Color.white, venus.transform.Find("Obj/RealObj/Venus/Sprites/Body").GetComponent<Image>().color);
        Assert.NotNull(mercury.transform.Find("Obj/RealObj/Mercury/Sprites/Ring/Band"));

        // Holding for 1.3 s before moving shows the info text either above or below the item, and
        // only one solar item shows its info at a time.
        Touch("down", mercury);
        Play.Do("wait 1.3");
        Touch("move", mercury);
        Assert.True(mercury.transform.Find("DownText").gameObject.activeSelf || mercury.transform.Find("UpText").gameObject.activeSelf);
        Assert.Single(Host.Objects, o => (o.name == "DownText" || o.name == "UpText") && o.activeInHierarchy && o.transform.parent.GetComponent<SolarItem>() != null);
    }

    [Fact]
    public void ChineseShareGoesToWeChat()
    {
        // With a zh save, both share buttons go to WeChat; the panel's share attaches the default
        // image, and the carousel's share names Kepler-22b.
        Saved(60, 60, "zh");
        UIManager.instance.ActivePlanetPanel(true);
        string screen = Play.Do("click ButtonShare ");
        Assert.Contains("asked: wxshare: ", screen);
        Assert.Contains("default_image_to_share.png", screen);
        Assert.Contains("asked: wxshare: 我在Solar Trek中发现了Kepler-22b", Play.Do("click ButtonShareOther"));
    }

    /// <summary>
    /// Name of the planet the carousel is currently centred on.
    /// </summary>
    static string Current() { return Play.Find<OtherPlanetListController>("OtherPlanetPanel").GetCurrentObjName(); }
    /// <summary>
    /// Whether the carousel's share button currently accepts clicks.
    /// </summary>
    static bool ShareOther() { return Play.Find<Button>("ButtonShareOther").interactable; }

    [Fact]
    public void CarouselPlaysNewUnlocksATapSkipsArrowsAndSwipesPageItAndShareFollowsThePlanet()
    {
        // On start the carousel plays the queued unlocks, beginning with the first, and takes no
        // input while it does.
        Saved(100, 20);
        Assert.Equal("Alpha Centauri Bb", Current());
        Assert.False(Play.Find<CanvasGroup>("OtherPlanetPanel").interactable);
        // A tap skips to the last queued planet, but owning it only happens when its animation
        // ends 1.1 s later. That same moment empties the queue and enables input.
        Play.Do("tap");
        Assert.Equal("55Cancrie", Current());
        Assert.Equal(2, ResourceManager.GetInstance().OwnedUnlockBlockPrefabs.Count);
        Play.Do("wait 1.1");
        Assert.Equal(3, ResourceManager.GetInstance().OwnedUnlockBlockPrefabs.Count);
        Assert.Empty(ResourceManager.GetInstance().IncreasedUnlockBlockNames);
        Assert.True(Play.Find<CanvasGroup>("OtherPlanetPanel").interactable);
        Assert.True(ShareOther());
        Assert.Contains("asked: share: I just discovered 55Cancrie in Solar Trek! | http", Play.Do("click ButtonShareOther"));

        // Alpha Centauri A3 follows 55Cancrie and is not owned, so its share button stays
        // disabled.
        Play.Do("click ButtonRight", "wait 1");
        Assert.Equal("Alpha Centauri A3", Current());
        Assert.False(ShareOther());
        // Swiping right goes back one planet and swiping left goes forward one; each swipe is held
        // for 0.5 s and then given 1 s to settle.
        Play.Do("down 540 960", "move 800 960", "wait 0.5", "up 800 960", "wait 1");
        Assert.Equal("55Cancrie", Current());
        Assert.True(ShareOther());
        Play.Do("down 540 960", "move 300 960", "wait 0.5", "up 300 960", "wait 1");
        Assert.Equal("Alpha Centauri A3", Current());
    }

    [Fact]
    public void CarouselDoesNotPagePastItsEnds()
    {
        // With nothing unlocked, the carousel starts on the first planet, Kepler-22b, with
        // ButtonLeft hidden; a right swipe there stays put.
        Saved(0, 0);
        Play.Do("wait 0.1");
        Assert.False(Play.Shown("ButtonLeft"));
        Assert.Equal("no active button ButtonLeft", Play.Do("click ButtonLeft").Split('\n')[0]);
        Play.Do("down 540 960", "move 800 960", "wait 0.5", "up 800 960", "wait 1");
        Assert.Equal("Kepler-22b", Current());
        // Items sits at x = 10800 for index 0 and moves 1080 left per index: index 19 is 10800 −
        // 19·1080 = −9720, and index 18 is −8640.
        Assert.Equal(10800, Play.Find<RectTransform>("Items").position.x, 1);
        Assert.NotNull(Play.Find<RectTransform>("Items").GetChild(0).Find("InitObj/Kepler-22b/Sprites/Ring/Band"));

        // MoveToItem(19) jumps to the last of the 20 unlock planets, where ButtonRight is hidden
        // and a left swipe is ignored.
        Play.Find<OtherPlanetListController>("OtherPlanetPanel").MoveToItem(19);
        Play.Do("wait 0.1");
        Assert.Equal("Blackhole", Current());
        Assert.False(Play.Shown("ButtonRight"));
        Play.Do("down 540 960", "move 300 960", "wait 0.5", "up 300 960", "wait 1");
        Assert.Equal("Blackhole", Current());
        Assert.Equal(10800 - 19 * 1080, Play.Find<RectTransform>("Items").position.x, 1);
        Play.Do("down 540 960", "move 800 960", "wait 0.5", "up 800 960", "wait 1");
        Assert.Equal(10800 - 18 * 1080, Play.Find<RectTransform>("Items").position.x, 1);
    }

    [Fact]
    public void CarouselFinishesAllNewUnlocksAtOnce()
    {
        Saved(100, 20);
        OtherPlanetListController list = Play.Find<OtherPlanetListController>("OtherPlanetPanel");
        // DirectActiveAllUnlockPlanet jumps past the whole queue and enables input at once. Owning
        // still completes after the 1.1 s animation, leaving the last unlock score at 100.
        list.DirectActiveAllUnlockPlanet();
        Assert.Equal("55Cancrie", Current());
        Assert.True(Play.Find<CanvasGroup>("OtherPlanetPanel").interactable);
        Play.Do("wait 1.1");
        Assert.Equal(3, ResourceManager.GetInstance().OwnedUnlockBlockPrefabs.Count);
        Assert.Equal(100, (int)Play.Game.LastGameUnlockAccScore);
    }

    [Fact]
    public void GalleryShowsReachedBlocksTheNewestTitleAndScoreAndBackStartsARound()
    {
        Saved(100, 20);
        // The block panel shows the newest planet's intro text, the total, each reached planet and
        // the next limit of 200.
        string screen = Play.Do("wait 0.1");
        Assert.Contains("[BlockPanel] Level: A scorching super-Earth that may be rich in carbon. | AccScore: Energy: 100 | Text: Kepler-22b | Text: Alpha Centauri Bb | Text: 55Cancrie | Text: Unlocks at 200", screen);
        // Back skips the start panel and starts a round directly, with four enabled blocks in
        // play.
        screen = Play.Do("click Back", "wait 2");
        Assert.DoesNotContain("[StartPanel]", screen);
        Assert.Equal(GameManager.gameStatusEnum.Start, Play.Game.gameStatus);
        Assert.Equal(4, Host.Objects.Count(o => o.activeInHierarchy && o.GetComponent<Block>() != null && o.GetComponent<Block>().enabled));
    }

    [Fact]
    public void GuideShowsRoundOneHintsThenRoundTwoHintsAndATapEndsEach()
    {
        // A save with no guide keys runs the guide. Round one pauses the game and reveals its
        // hints one by one, and each tap advances it until the panel is empty.
        Play.NewInstall();
        Play.Do("click ButtonStart", "wait 4.2");
        Assert.Equal(GameManager.gameStatusEnum.Pause, Play.Game.gameStatus);
        Assert.Contains("[NewGuide] Text: HotText", Play.Do("wait 1"));
        Assert.Contains("[NewGuide] Text: HotText | Text: TapText | Text: AvoidText | Text: TargetText", Play.Do("wait 3"));
        Play.Do("tap");
        Assert.Contains("TargetText", Play.Do("wait 1.1"));
        Assert.Contains("[NewGuide] \n", Play.Do("tap", "wait 1.1"));
        Play.Find<Player>("Player").CircleKnockDead();
        // Reviving by video in guide round one shows no TimeText hint and resumes play with no
        // enabled block other than the guide block.
        Assert.DoesNotContain("TimeText", Play.Do("click ButtonVidio", "wait 1.1"));
        Assert.Equal(GameManager.gameStatusEnum.Start, Play.Game.gameStatus);
        Assert.Equal(0, Host.Objects.Count(o => o.activeInHierarchy && o.GetComponent<Block>() != null && o.GetComponent<Block>().enabled && o.name != "GuideBlock"));

        // The restart reads guideRound 2 from the save, and round two shows its own hints,
        // starting with TimeText.
        Play.Restart();
        Assert.Equal(2, (int)Play.Game.GuideRound);
        Play.Do("click ButtonStart", "wait 4.2");
        Assert.Contains("[NewGuide] Text: TimeText\n", Play.Do("wait 1"));
        Assert.Contains("[NewGuide] Text: HotText | Text: RechargeText | Text: TimeText", Play.Do("wait 2.1"));
        // NewGuide becomes true only after the second tap of round two. The round then starts with
        // four blocks, and the flag survives a restart.
        Play.Do("tap", "wait 1.1");
        Assert.False(Play.Game.NewGuide);
        Play.Do("tap", "wait 1.1");
        Assert.True(Play.Game.NewGuide);
        Assert.Equal(GameManager.gameStatusEnum.Start, Play.Game.gameStatus);
        Assert.Equal(4, Host.Objects.Count(o => o.activeInHierarchy && o.GetComponent<Block>() != null && o.GetComponent<Block>().enabled && o.name != "GuideBlock"));
        Play.Restart();
        Assert.True(Play.Game.NewGuide);
    }

    [Fact]
    public void BlockConfigListsTypesSortedLimitsAndTheMax()
    {
        BlockConfig config = BlockConfig.GetInstance();
        Assert.Equal(20, config.GetBlockList(Common.OBJECT_TYPE_UNLOCK_BLOCK).Count);
        Assert.Equal(9, config.GetBlockList(Common.OBJECT_TYPE_SPECIAL_BLOCK).Count);
        IList<int> scores = config.NeedUnlockBlockScoreList.Keys;
        // The score limits must come out ascending, starting at 20 and topped by the max of 8000
        // that caps NextLevelScore.
        Assert.Equal(scores.OrderBy(k => k), scores);
        Assert.Equal(20, scores[0]);
        Assert.Equal(8000, config.MaxUnlockLevelScore);
        Assert.Equal(50, config.GetBlockItem(101, "Pluto").ScoreLimit);
        Assert.Equal(101, Common.GetObjectType(101005));
        Assert.Equal(0, Common.GetObjectType(999));
    }

    [Fact]
    public void HelpersPlaceTheNextCircleMeasureTheCameraBlinkPauseAndCountDown()
    {
        Saved(0, 0);
        // CreateNew places the next circle at y = 9.
        Play.Find<PlayerFactory>("Factories").CreateNew();
        Assert.Equal(9f, Host.Objects.Single(o => o.name == "Circle(Clone)").transform.position.y, 3);
        Dictionary<string, float> edges = Common.GetInstance().getCameraBoundary();
        Assert.Equal(-2f, edges["bottomY"], 3);
        // 5 · 1080 / 1920 = 2.8125, so the right edge is at 2.8125 and the left edge mirrors it.
        Assert.Equal(5 * 1080f / 1920, edges["rightX"], 3);
        Assert.Equal(-5 * 1080f / 1920, edges["leftX"], 3);
        // Today's local midnight is counted from 1970-01-01 with no time-zone shift, as whole
        // seconds.
        double today = (System.DateTime.Today - new System.DateTime(1970, 1, 1)).TotalSeconds;
        Assert.Equal(today, Common.GetTodayStartSecond());

        Play.Do("click ButtonStart", "wait 0.1");
        // Activating SplashSun starts its blink, so two reads 0.02 s apart must see different
        // tints.
        Play.Find<ParticleBlink>("SplashSun").gameObject.SetActive(true);
        Play.Do("wait 0.02");
        Material splash = Play.Find<ParticleBlink>("SplashSun").GetComponent<Renderer>().material;
        Color before = splash.GetColor("_TintColor");
        Play.Do("wait 0.02");
        Assert.NotEqual(before, splash.GetColor("_TintColor"));

        PlayerSub body = Host.Objects.First(o => o.activeInHierarchy && o.GetComponent<PlayerSub>() != null).GetComponent<PlayerSub>();
        ParticleSystem trail = body.transform.Find("Particles/Trail").GetComponent<ParticleSystem>();
        // Pause and Resume on PlayerSub pause and then replay its trail particles.
        trail.Play();
        body.Pause();
        Assert.True(trail.isPaused);
        body.Resume();
        Assert.True(trail.isPlaying);

        // A bare Test component with a Text attached shows a running time. After 1.5 s the pattern
        // accepts anything from 03:40:00 to 03:59:59, and 4 s later the text has reached 00:00:00.
        GameObject clock = new GameObject("Clock");
        Test test = clock.AddComponent<Test>();
        test.time = clock.AddComponent<Text>();
        Play.Do("wait 1.5");
        Assert.Matches("^03:[45]\\d:\\d\\d$", test.time.text);
        Play.Do("wait 4");
        Assert.Equal("00:00:00", test.time.text);
    }
}
