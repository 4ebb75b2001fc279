using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class PanelTests
{
    static void NewGame(string language = "en")
    {
        Play.NewInstall(language);
        Play.Game.SkipGuide();
    }

    // Starts a round from the start panel, scores that many times, and ends it as the carry countdown does.
    static string Round(int scores)
    {
        // The 3.1 s wait takes the game into play; the tests check gameStatus Start after this
        // same wait. Round(2) ends at 7 and Round(4) at 17, as the tests below assert.
        Play.Do("click ButtonStart", "wait 3.1");
        for (int i = 0; i < scores; i++) Play.Game.AddScore();
        Play.Find<Player>("Player").ActiveDead();
        // The short wait lets the death reach the end panel, and the returned screen text lets
        // callers look for the rating dialog.
        return Play.Do("wait 0.1");
    }

    static AudioSource[] Sources()
    {
        return Host.Objects.First(o => o.name == "AudioManager").GetComponents<AudioSource>();
    }

    static void DayPasses(int days)
    {
        // Sets the last rating prompt to that many whole days before today's start: days 1 gives
        // 86400 s earlier, and days 0 gives today's start. Save comes before Restart so the
        // restarted game reads the new value.
        ObscuredPrefs.SetDouble("commentTime", Common.GetTodayStartSecond() - days * 24 * 3600);
        ObscuredPrefs.Save();
        Play.Restart();
    }

    [Fact]
    public void EndPanelButtonsRetryGoHomeOpenTheSiteLeaderboardShareAndPlanets()
    {
        NewGame();
        Play.Do("click ButtonStart", "wait 3.1");
        // Each of these four end-panel elements acts as retry: every pass dies, expects the end
        // panel, retries, and expects a score of 0 with play running again.
        foreach (string retry in new[] { "Button", "Image planet", "Image cricle", "Image cricle2" })
        {
            Play.Find<Player>("Player").ActiveDead();
            Assert.Contains("[EndPanel]", Play.Do("wait 0.1"));
            Assert.Contains("[CurrentPanel] Score: 0", Play.Do("click " + retry, "wait 3.1"));
            Assert.Equal(GameManager.gameStatusEnum.Start, Play.Game.gameStatus);
        }
        Play.Find<Player>("Player").ActiveDead();
        Play.Do("wait 0.1");
        Assert.Contains("opened: https://www.facebook.com/examplestudio", Play.Do("click Button f"));
        Assert.Contains("asked: show leaderboard", Play.Do("click Button rate"));
        Assert.Contains("asked: share: I scored 0 in Solar Trek.", Play.Do("click Button share"));
        // The planet panel replaces the end panel, so its share button no longer answers a click
        // until ButtonBack returns to the end panel.
        string screen = Play.Do("click BtnBack");
        Assert.Contains("[PlanetPanel]", screen);
        Assert.DoesNotContain("[EndPanel]", screen);
        Assert.StartsWith("no active button", Play.Do("click Button share"));
        Play.Do("click ButtonBack");
        Assert.Contains("[StartPanel]", Play.Do("click Button home"));

        // Under Chinese, share first shows the score overlay (17 from Round(4)); 1.1 s later the
        // screenshot has been written to Play.Folder and handed to the share request, and the
        // overlay is gone.
        NewGame("zh");
        Round(4);
        Play.Do("answer 0");
        Assert.Contains("WxScore: 17 | WxBest: BEST 17", Play.Do("click Button share"));
        screen = Play.Do("wait 1.1");
        string jpg = Path.Combine(Play.Folder, "Screenshot.jpg");
        Assert.Contains("asked: wxshare image: " + jpg + " | 1", screen);
        Assert.DoesNotContain("WxScore", screen);
        Assert.True(new FileInfo(jpg).Length > 0);
        Assert.Contains("opened: http://weibo.com/u/0000000000", Play.Do("click Button f"));
    }

    [Fact]
    public void RatingIsAskedAfterAGameOfFifteenAndTheAnswerIsKept()
    {
        NewGame();
        // Round(1) stays below fifteen, so no dialog appears; Round(4) reaches 17 and asks.
        Assert.DoesNotContain("dialog", Round(1));
        Play.Do("click Button home");
        Assert.Contains("asked: dialog: Rate Solar Trek | Enjoying the game? Please give us a rating! | Not now | Rate now | Send feedback", Round(4));
        // The choices are indexed from 0 (Not now, Rate now, Send feedback); feedback opens the
        // same link as the end panel's f button, and CommentResult 2 stops any later prompt.
        Assert.Contains("opened: https://www.facebook.com/examplestudio", Play.Do("answer 2"));
        Assert.Equal(2, (int)Play.Game.CommentResult);
        Play.Do("click Button home");
        Assert.DoesNotContain("dialog", Round(4));

        NewGame();
        Round(4);
        // Rate now opens the rating link and also stores 2.
        Assert.Contains("opened: http://share.examplestudio.example/?appid=YOUR_APP_ID", Play.Do("answer 1"));
        Assert.Equal(2, ObscuredPrefs.GetInt("commentResult"));
    }

    [Theory]
    [InlineData("0", 1, true)]
    [InlineData("0", 0, false)]
    [InlineData("0 0", 1, false)]
    [InlineData("1", 1, false)]
    public void RatingIsAskedAgainADayLaterOnlyAfterASingleDecline(string answers, int days, bool asked)
    {
        NewGame();
        foreach (string answer in answers.Split(' '))
        {
            // Once an answer is recorded, a day is moved back before the next round; this lets the
            // second prompt of "0 0" appear, after which that second decline stops further
            // prompts.
            if (Play.Game.CommentResult != 0) DayPasses(1);
            Assert.Contains("dialog: Rate", Round(4));
            Play.Do("answer " + answer);
        }
        DayPasses(days);
        Assert.Equal(asked, Round(4).Contains("dialog: Rate"));
    }

    [Fact]
    public void PauseStopsPlayAndResumeCountsDownOverThePlayerThenPlayGoesOn()
    {
        NewGame();
        // The first pause and resume check that the 3.05 s wait covers the resume countdown and
        // returns to Start.
        Play.Do("click ButtonStart", "wait 3.1", "click ButtonPause", "click ButtonHexagon", "wait 3.05");
        Assert.Equal(GameManager.gameStatusEnum.Start, Play.Game.gameStatus);
        Play.Do("tap", "wait 1.5");
        Transform player = Play.Find<Player>("Player").transform;
        Assert.Contains("[PausePanel]", Play.Do("click ButtonPause"));
        float y = player.position.y;
        Assert.Contains("(time stopped)", Play.Do("wait 1"));
        Assert.Equal(y, player.position.y);
        Assert.Equal(GameManager.gameStatusEnum.Pause, Play.Game.gameStatus);
        // The pause button is gone while paused, so clicking it again finds no active button.
        Assert.StartsWith("no active button", Play.Do("click ButtonPause"));

        string screen = Play.Do("click ButtonHexagon");
        Assert.Contains("[ResumeCountDown] Text: 3", screen);
        Assert.DoesNotContain("[PausePanel]", screen);
        // The countdown sits over the player: the player's screen point minus the screen centre
        // (half of 1080 by 1920) equals its anchored position.
        Vector3 over = Camera.main.WorldToScreenPoint(player.position) - new Vector3(540, 960, 0);
        Assert.Equal(new Vector2(over.x, over.y), Play.Find<RectTransform>("ResumeCountDown").anchoredPosition);
        Assert.Contains("[ResumeCountDown] Text: 1", Play.Do("wait 2"));
        screen = Play.Do("wait 1.1");
        Assert.DoesNotContain("ResumeCountDown", screen);
        Assert.DoesNotContain("time stopped", screen);
        Assert.Equal(GameManager.gameStatusEnum.Start, Play.Game.gameStatus);
        Assert.True(Play.Shown("ButtonPause"));
        // After resuming, the player holds within 0.3 of its paused height until a tap lifts it.
        Play.Do("wait 1");
        Assert.InRange(player.position.y, y - 0.3f, y + 0.3f);
        Play.Do("tap", "wait 0.2");
        Assert.True(player.position.y > y + 0.3f);
    }

    [Fact]
    public void SettingsCloseRestoreSoundRemoveAdsAndAchievements()
    {
        NewGame();
        // Source 2 plays the music, source 0 the UI sounds and source 1 the object sounds, as the
        // sound test asserts.
        AudioSource music = Sources()[2];
        Assert.Contains("[SettingPanel]", Play.Do("click ButtonSetting"));
        Assert.Contains("asked: restore purchases", Play.Do("click ButtonCloseIAP"));
        Assert.Contains("asked: show achievements", Play.Do("click ButtonGlory"));
        Play.Do("click ButtonSound");
        Assert.False(Play.Game.AudioEnable);
        Assert.False(music.isPlaying);
        Play.Do("click ButtonSound");
        Assert.True(music.isPlaying);
        // The third toggle leaves sound off for the rest of the test and across the restart.
        Play.Do("click ButtonSound");

        // The purchase fails at first and the button stays until a successful payment arrives,
        // which hides it and persists across the restart.
        Assert.Contains("purchase result: solartrek_iap001,Failed", Play.Do("click ButtonAD"));
        Assert.True(Play.Shown("ButtonAD"));
        HEGspKit.CompletePayment("t1,Success");
        Assert.False(Play.Shown("ButtonAD"));
        Assert.DoesNotContain("[SettingPanel]", Play.Do("click ButtonClose"));

        Play.Restart();
        Assert.False(Play.Game.AudioEnable);
        Assert.False(Sources()[2].isPlaying);
        Play.Do("click ButtonSetting");
        Assert.False(Play.Shown("ButtonAD"));
    }

    [Fact]
    public void SoundsPlayWhileOnAndAllStaySilentWhileOff()
    {
        NewGame();
        AudioSource[] s = Sources();
        Assert.True(s[2].isPlaying);
        Assert.Equal("backGroundAudio", s[2].clip.name);
        Play.Do("click ButtonStart", "wait 3.1", "tap");
        Assert.Equal("startButtonClickAudio", s[0].LastOneShot.name);
        Assert.Equal("playerClickAudio", s[1].LastOneShot.name);
        Play.Find<Player>("Player").ActiveDead();
        Play.Do("wait 0.1", "click Button home", "click ButtonSetting", "click ButtonSound");
        Assert.Equal("clickButtonAudio", s[0].LastOneShot.name);

        // With sound off, clicks and taps add no one-shots, and the music stays stopped even after
        // the video button.
        int ui = s[0].OneShotCount, obj = s[1].OneShotCount;
        Play.Do("click ButtonClose", "click ButtonStart", "wait 3.1", "tap");
        Assert.Equal(new[] { ui, obj }, new[] { s[0].OneShotCount, s[1].OneShotCount });
        Assert.False(s[2].isPlaying);
        Play.Find<Player>("Player").CircleKnockDead();
        Play.Do("click ButtonVidio");
        Assert.False(s[2].isPlaying);
    }

    [Theory]
    [InlineData("zh", "zh-CN", "CN_Font", "退出")]
    [InlineData("en", "en-US", "EN_Font", "Quit")]
    public void SystemLanguageChoosesTextAndFont(string system, string language, string font, string quit)
    {
        Play.NewInstall(system);
        Assert.Equal(language, HESingleton<Localizatron>.Instance.GetCurrentLanguage());
        Assert.Equal(font, Common.GetInstance().CurrentFont.name);
        Assert.Contains("dialog: " + quit, Play.Do("key escape"));
    }

    [Fact]
    public void PauseRemindsResumeClearsAndBackKeyAsksToQuit()
    {
        NewGame();
        Assert.Contains("asked: notification: Your planets miss you! Come back and play. | 19 | True", Play.Do("app pause"));
        Assert.Contains("asked: clean notifications", Play.Do("app resume"));
        // Choices are indexed from 0: an empty choice, Quit, then Cancel. Cancel closes the
        // dialog, so the following answer 1 has no dialog to answer and does not quit.
        Assert.Contains("asked: dialog: Quit | Do you want to quit the game? |  | Quit | Cancel", Play.Do("key escape"));
        Assert.DoesNotContain("quit\n", Play.Do("answer 2") + "\n");
        Assert.Equal(0, Application.QuitCount);
        Play.Do("answer 1");
        Assert.Equal(0, Application.QuitCount);
        Play.Do("key escape");
        Assert.EndsWith("quit", Play.Do("answer 1"));
    }

    [Fact]
    public void DraggingTheSightFollowsWithinItsAreaAndReleaseShowsThePlanets()
    {
        NewGame();
        Round(1);
        Transform button = Play.Find<Transform>("SightBtn"), sight = Play.Find<Transform>("Sight");
        // A drag that starts away from the sight button moves nothing, and the end panel still
        // follows.
        Play.Do("down 100 100", "move 300 300", "up 300 300", "wait 1");
        Assert.Equal(Vector3.zero, sight.localPosition);
        Assert.Contains("[EndPanel]", Play.Do("wait 0.1"));

        // A drag from the button moves both button and sight by the pointer's offset, here (6, 8).
        Play.Do("down 540 860", "move 546 868", "wait 0.5");
        Assert.Equal(new Vector3(6, 8, 0), button.localPosition);
        Assert.Equal(new Vector3(6, 8, 0), sight.localPosition);
        // A far drag is held at (400, -200).
        Play.Do("move 2000 -500", "wait 1");
        Assert.Equal(new Vector3(400, -200, 0), sight.localPosition);
        // Release snaps the sight back; the end panel shows for that frame, and half a second
        // later the other-planet panel has replaced it.
        Assert.Contains("[EndPanel]", Play.Do("up 2000 -500"));
        Assert.Equal(Vector3.zero, sight.localPosition);
        string screen = Play.Do("wait 0.5");
        Assert.DoesNotContain("[EndPanel]", screen);
        Assert.Contains("[OtherPlanetPanel]", screen);
    }

    [Fact]
    public void ScoresChipsSettingsAndGuideSurviveARestart()
    {
        // Without SkipGuide the guide flag starts false; after the restart it reads true with
        // GuideRound 2.
        Play.NewInstall();
        Assert.False(Play.Game.NewGuide);
        Play.Game.SkipGuide();
        Round(2);
        Play.Game.AddSpecialBlockChip("Mercury(Clone)", 1);
        Play.Do("click Button home", "click ButtonSetting", "click ButtonSound");
        HEGspKit.CompletePayment("t1,Success");

        // The restarted game keeps the 7 from Round(2) as both best and total, the chip, the sound
        // setting, the ad purchase and one counted game.
        Play.Restart();
        GameManager game = Play.Game;
        Assert.Equal(7, (int)game.HighestScore);
        Assert.Equal(7, (int)game.AccScore);
        Assert.Equal(1, game.GetSpecialBlockChipNum("Mercury"));
        Assert.False(game.AudioEnable);
        Assert.True(game.CloseAd);
        Assert.True(game.NewGuide);
        Assert.Equal(2, (int)game.GuideRound);
        Assert.Equal(1, (int)game.GameNum);
        Assert.Contains("TextBest: BEST 7", Round(0));
    }
}
