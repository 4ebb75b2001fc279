/*
 * Plays rounds through Play and the host's frames, then checks the player's movement, the sun, the
 * scoring and streak rules, the carry and revive countdowns and the end of a round. Every test
 * starts with Round, a fresh install with the guide skipped and a round begun, so each test sees
 * the same starting state. Knocks are made by Hit, which puts a block on the circle in the
 * player's path, and by Knock, which removes that block after one frame. Time moves either by
 * whole host frames or by the session's wait commands, and the screen text the session returns is
 * searched for panel contents.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// These are looked up on each use, so they follow the current scene's player after any
    /// reinstall.
    /// </summary>
    static Player player { get { return Play.Find<Player>("Player"); } }
    static float Vy { get { return player.GetComponent<Rigidbody2D>().velocity.y; } }
    static float Y { get { return player.transform.position.y; } }

    // A new install past the guide, the start button pressed and the round begun.
    static void Round(string language = "en")
    {
        Play.NewInstall(language);
        // SkipGuide lets the start button go straight to play, and the 3.1 s wait lets the round
        // begin.
        Play.Game.SkipGuide();
        Play.Do("click ButtonStart", "wait 3.1");
    }

    // Puts a block turning round the circle right where the player is.
    static GameObject Hit(bool special, int index = 0)
    {
        BlockFactory factory = BlockFactory.instance;
        GameObject prefab = (special ? factory.specialBlockPrefabs : factory.needUnlockBlockPrefabs)[index];
        Transform circle = CircleManager.instance.circle.transform;
        // The block is placed at angle 270 on a radius equal to the circle centre's height above
        // the player.
        return factory.CreateBlock(prefab, circle, circle.position.y - Y, 270);
    }

    // A knock in the next frame; the block then leaves so that it cannot knock again.
    static string Knock()
    {
        GameObject block = Hit(false);
        // One frame lets the contact register.
        Host.Frame();
        // Deactivating the block stops it from knocking again on later frames.
        block.SetActive(false);
        return Session.Screen();
    }

    static string Carry(string screen)
    {
        // Takes the 45 characters from the countdown's Second field, so two screens can be
        // compared by that text alone; Substring throws if the field is absent.
        return screen.Substring(screen.IndexOf("Second:"), 45);
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Host.Frame();
    }

    [Fact]
    public void TapJumpsFullRisingHalfFallingGravityPullsSunSlowsFallXStaysAndUiTapsDoNotJump()
    {
        Round();
        // Gravity takes 9.81/60 ≈ 0.1635 off the vertical speed each frame.
        float g = 9.81f / 60;
        float vy = Vy;
        Frames(1);
        Assert.Equal(vy - g, Vy, 2);
        // A tap sets the vertical speed to 6, less one frame of gravity: 6 − 0.1635 ≈ 5.84.
        Play.Do("tap");
        Assert.Equal(6 - g, Vy, 1);

        while (Vy >= 0) Frames(1);
        // Tapped while falling, the jump is half as strong: 3 − g.
        Play.Do("tap");
        Assert.Equal(3 - g, Vy, 1);

        while (Vy >= 0) Frames(1);
        vy = Vy;
        // A press given through SetPointer with these flags must not jump, so the speed keeps
        // dropping.
        Host.SetPointer(true, true, false, Session.PlayArea, true);
        Frames(1);
        Assert.True(Vy < vy);

        // A sideways move is undone on the next frame, keeping x at 0.
        player.transform.position = new Vector3(1, Y, 0);
        Frames(1);
        Assert.Equal(0, player.transform.position.x);

        while (!player.intoSunPlayer.activeSelf) Frames(1);
        vy = Vy;
        Frames(6);
        Assert.Equal(0, Play.Find<Rigidbody2D>("Player").gravityScale);
        Assert.True(Vy > vy && Vy < 0);
    }

    [Fact]
    public void SunRingSplashesAndPopsOutTheGoalGoesDarkAndUsesUpTheShield()
    {
        Round();
        Player p = player;
        InitObj init = Play.Find<InitObj>("InitObj");
        // At the start the light player shows and the pop-out effect plays.
        Play.Do("wait 0.3");
        Assert.True(p.lightPlayer.activeSelf && !p.intoSunPlayer.activeSelf && init.popout.isPlaying);
        while (!p.intoSunPlayer.activeSelf) Frames(1);
        Assert.True(init.splashSun.activeSelf && !p.lightPlayer.activeSelf);
        Play.Do("wait 1.1");
        Assert.False(init.splashSun.activeSelf);

        // After Revive, the next tap gives the shield. Reaching the destination then darkens the
        // player and removes the shield even though no hit used it.
        p.Revive();
        Play.Do("tap", "wait 0.3");
        Assert.True(p.invincibleObj.activeSelf && Play.Shown("ShieldMark"));
        p.ReachDestination();
        Assert.True(p.darkPlayer.activeSelf && !p.lightPlayer.activeSelf);
        Assert.False(p.invincibleObj.activeSelf || Play.Shown("ShieldMark"));
        while (!p.intoSunPlayer.activeSelf) Frames(1);
        // A later tap out of the sun while dark gives no new shield.
        Play.Do("tap", "wait 0.3");
        Assert.True(p.darkPlayer.activeSelf);
        Assert.False(p.invincibleObj.activeSelf);

        // TurnLight restores the light player. After ReachDestination, clearing the trapped object
        // leaves the player dark, while setting it clears the dark state.
        p.TurnLight();
        Assert.True(p.lightPlayer.activeSelf && !p.darkPlayer.activeSelf);
        p.ReachDestination();
        p.SetCarryTrappedObj(false);
        Assert.False(p.TrappedObjFlag);
        Assert.True(p.darkPlayer.activeSelf);
        p.SetCarryTrappedObj(true);
        Assert.True(p.TrappedObjFlag);
        Assert.False(p.darkPlayer.activeSelf);
    }

    [Fact]
    public void ScoreAddsTheCarryIsShownNextFrameReportedAndClearedWithTheCarry()
    {
        Round();
        GameManager game = Play.Game;
        // Score 3 is 1 plus the carry of 2, so no streak bonus applies here.
        game.AddCarryNum(2);
        game.upContinueFlag = false;
        game.AddScore();
        // The score label and the leaderboard report appear only after the wait.
        string screen = Play.Do("wait 0.1");
        Assert.Contains("[CurrentPanel] Score: 3", screen);
        Assert.Contains("asked: leaderboard report: 3 YOUR_LEADERBOARD_ID", screen);
        Assert.Equal(3, (int)game.AccScore);

        // ClearScore resets the score to 0 and the carry to 1, while the best score stays at 3.
        game.ClearScore();
        Assert.Equal(1, (int)game.CarryNum);
        Assert.Contains("Score: 0", Play.Do("wait 0.1"));
        Assert.Equal(3, (int)game.HighestScore);
    }

    [Theory]
    [InlineData(false, false, 0)]
    [InlineData(false, true, 1)]
    [InlineData(true, true, 4)]
    public void StreakBonusIsAddedToTheCarryAndBothStreaksStayOnAfter(bool up, bool down, int bonus)
    {
        Round();
        GameManager game = Play.Game;
        // A carry of 1 gives 2 without a bonus. The streak flags add 0, 1 or 4 as in the data
        // rows, and AddScore leaves both flags set.
        game.AddCarryNum(1);
        game.upContinueFlag = up;
        game.downContinueFlag = down;
        game.AddScore();
        Assert.Equal(2 + bonus, (int)game.CurrentScore);
        Assert.True(game.upContinueFlag && game.downContinueFlag);
    }

    [Fact]
    public void BestScoreIsSavedAcrossARestartAndOnlyWhenBeaten()
    {
        Round();
        // Two scores on a fresh install give 7, which becomes the saved best.
        Play.Game.AddScore();
        Play.Game.AddScore();
        Assert.Equal(7, (int)Play.Game.HighestScore);

        Play.Restart();
        Assert.Equal(7, (int)Play.Game.HighestScore);
        Play.Game.SkipGuide();
        Play.Do("click ButtonStart", "wait 3.1");
        // A lower score sends no leaderboard report and leaves the saved best at 7 after another
        // restart.
        Play.Game.AddScore();
        Assert.DoesNotContain("leaderboard", Play.Do("wait 0.1"));
        Play.Restart();
        Assert.Equal(7, (int)Play.Game.HighestScore);
    }

    [Theory]
    [InlineData("en", "English")]
    [InlineData("zh", "Chinese")]
    public void StreakBannersPlayInTheChosenLanguageAndHide(string language, string shown)
    {
        Round(language);
        GameManager game = Play.Game;
        NoStopModel banners = Play.Find<NoStopModel>("NoStop");
        // Only the banner for the chosen language animates; the other one stays Idle.
        string other = shown == "English" ? "Chinese" : "English";
        System.Func<string, string, bool> playing = (name, state) => Play.Find<Animator>(name).GetCurrentAnimatorStateInfo(0).IsName(state);

        // With only the up streak on, SmoothUp plays. With both streaks on, the combined SmoothAll
        // banner plays instead, and each banner is Idle again within 1.4 s.
        game.upContinueFlag = true;
        game.downContinueFlag = false;
        banners.ShowSmoothUP();
        Assert.True(playing("SmoothUp" + shown, "SmoothUp_In"));
        Assert.True(playing("SmoothUp" + other, "Idle"));
        Play.Do("wait 1.4");
        Assert.True(playing("SmoothUp" + shown, "Idle"));

        game.upContinueFlag = true;
        game.downContinueFlag = true;
        banners.ShowSmoothUP();
        Assert.True(playing("SmoothAll" + shown, "SmoothMove_In_Up"));
        Play.Do("wait 1.4");
        Assert.True(playing("SmoothAll" + shown, "Idle"));

        banners.ShowSmoothDown();
        Assert.True(playing("SmoothAll" + shown, "SmoothMove_In"));
        Assert.True(playing("SmoothAll" + other, "Idle"));
        // InitAll returns a banner to Idle in the middle of its animation.
        banners.InitAll();
        Assert.True(playing("SmoothAll" + shown, "Idle"));
    }

    [Fact]
    public void CarryCountdownShowsFiveSecondsHidesAndAtZeroEndsTheGame()
    {
        Round();
        CarryTimeCountDown carry = Play.Find<CarryTimeCountDown>("CarryTime");
        // TimeCount shows five seconds at once.
        carry.TimeCount();
        Assert.Contains("Second: 05: | Millisecond: 00 | Microsecond: :00", Session.Screen());
        // Hiding the countdown removes its Second field from the screen.
        UIManager.instance.DiActiveCarryTime();
        Assert.DoesNotContain("Second:", Play.Do("wait 0.1"));

        carry.TimeCount();
        // Started again, it reads 2 s left after 3 s. At zero, 2.8 s later, the round ends with
        // the player inactive and no Invoke still pending.
        Assert.Contains("Second: 02:", Play.Do("wait 3"));
        string screen = Play.Do("wait 2.8");
        Assert.Contains("[EndPanel]", screen);
        Assert.False(player.gameObject.activeSelf);
        Assert.False(carry.IsInvoking());
    }

    [Fact]
    public void CarryCountdownWaitsItsStartTimeThenCountsAndStopsWhilePaused()
    {
        Round();
        Play.Find<CarryTimeCountDown>("CarryTime").TimeCount();
        // The count holds at 05:00 during its start delay: it is unchanged at 0.45 s and reads
        // 04.8x at 0.7 s.
        Assert.Contains("Second: 05: | Millisecond: 00", Play.Do("wait 0.45"));
        Assert.Contains("Second: 04: | Millisecond: 8", Play.Do("wait 0.25"));
        // While paused, the shown time is identical across a second of waiting; after resuming,
        // one more second takes it to 03.8x.
        Play.Game.gameStatus = GameManager.gameStatusEnum.Pause;
        string paused = Carry(Play.Do("wait 0.1"));
        Assert.Equal(paused, Carry(Play.Do("wait 1")));
        Play.Game.gameStatus = GameManager.gameStatusEnum.Start;
        Assert.Contains("Second: 03: | Millisecond: 8", Play.Do("wait 1"));
    }

    [Fact]
    public void KnockOffersAReviveAVideoRevivesInTheSunWithCarryAndAShieldThatHoldsTillUsedUp()
    {
        Round();
        // With the trapped object cleared first, the knock shows the revive panel at 5 and stops
        // time.
        player.SetCarryTrappedObj(false);
        string screen = Knock();
        Assert.Contains("[RevivePanel] Text: 5", screen);
        Assert.Contains("(time stopped)", screen);

        // A finished video revives the player in the sun below y = 3, with a trapped object and a
        // carry of 2, and plays the third AudioSource on AudioManager.
        screen = Play.Do("click ButtonVidio");
        Assert.Contains("asked: ad video: Finished", screen);
        Assert.DoesNotContain("[RevivePanel]", screen);
        Assert.True(player.intoSunPlayer.activeSelf && player.TrappedObjFlag);
        Assert.Equal(2, (int)Play.Game.CarryNum);
        Assert.True(Y < 3);
        Assert.True(Host.Objects.First(o => o.name == "AudioManager").GetComponents<AudioSource>()[2].isPlaying);
        // The first tap out of the sun rises above 3 with the shield, which absorbs the next knock
        // without ending the round.
        Play.Do("tap", "wait 0.3");
        Assert.True(Y > 3 && player.invincibleObj.activeSelf);
        Knock();
        Assert.DoesNotContain("[EndPanel]", Play.Do("wait 1.2"));
        Assert.True(player.gameObject.activeSelf);

        Play.Do("tap", "wait 0.3");
        // Once ReachDestination removes the shield, this knock shows no revive panel and the round
        // ends.
        player.ReachDestination();
        Assert.DoesNotContain("[RevivePanel]", Knock());
        Assert.Contains("[EndPanel]", Play.Do("wait 1.2"));
    }

    [Theory]
    [InlineData("close", ShowResult.Finished)]
    [InlineData("ButtonVidio", ShowResult.Skipped)]
    [InlineData("ButtonVidio", ShowResult.Failed)]
    public void CloseSkipOrFailedVideoPlaysTheDieAnimationThenEnds(string button, ShowResult result)
    {
        Round();
        Knock();
        // NextResult sets what the next ad video returns. Closing, a skipped video and a failed
        // video all play the die animation, remove ButtonVidio and bring the end panel 1.2 s
        // later.
        AdManager.Instance.NextResult = result;
        string screen = Play.Do("click " + (button == "close" ? "ButtonClose" : button));
        Assert.DoesNotContain("[RevivePanel]", screen);
        Assert.DoesNotContain("[EndPanel]", screen);
        Assert.Contains("no active button ButtonVidio", Play.Do("click ButtonVidio"));
        Assert.Contains("[EndPanel]", Play.Do("wait 1.2"));
        Assert.False(player.gameObject.activeSelf);
    }

    [Fact]
    public void ReviveCountdownRunsWhileTimeIsStoppedAndAtZeroDies()
    {
        Round();
        Knock();
        // With time stopped, the player keeps its height while the panel counts down, showing 2
        // after 3 s. Past zero, the panel and the stop both go, and the end panel follows.
        float y = Y;
        string screen = Play.Do("wait 3");
        Assert.Contains("[RevivePanel] Text: 2", screen);
        Assert.Equal(y, Y);
        screen = Play.Do("wait 2.1");
        Assert.DoesNotContain("[RevivePanel]", screen);
        Assert.DoesNotContain("time stopped", screen);
        Assert.Contains("[EndPanel]", Play.Do("wait 1.2"));
    }

    [Fact]
    public void GameOverCountsUnlocksClearsTheCircleCommitsAndFillsTheEndPanel()
    {
        Round();
        // Five scores make 22, above the first limit of 20, so Kepler-22b is queued and the next
        // limit becomes 60.
        for (int i = 0; i < 5; i++) Play.Game.AddScore();
        // Special prefab 3 is Mars here; one frame collects it before the knock.
        Hit(true, 3);
        Frames(1);
        Knock();
        string screen = Play.Do("click ButtonClose", "wait 1.2");

        Assert.Contains("[EndPanel] TextScore: 22 | TextBest: BEST 22 | TextName: You collected Mars!", screen);
        Assert.Contains("asked: achievement: 100000", screen);
        Assert.True(Play.Shown("TextNewBest") && Play.Shown("TextNewPlanet") && Play.Shown("Mars"));
        Assert.Equal(new[] { "Kepler-22b" }, ResourceManager.GetInstance().IncreasedUnlockBlockNames);
        Assert.Equal(22, (int)Play.Game.BeforeAccScore);
        Assert.Equal(60, (int)Play.Game.NextLevelScore);
        Assert.False(CircleManager.instance.circle.activeSelf);
        Assert.DoesNotContain(Host.Objects, o => o.activeInHierarchy && o.GetComponent<Block>() != null);

        // After the answer and Button, one more score and knock end a round that beats no best, so
        // TextNewBest stays hidden.
        Play.Do("answer 0", "click Button", "wait 1.1");
        Play.Game.AddScore();
        Knock();
        Play.Do("click ButtonClose", "wait 1.2");
        Assert.False(Play.Shown("TextNewBest"));
    }
}
