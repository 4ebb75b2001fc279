/*
 * Runs a fresh install through the start button with scripted commands, checking the screen text,
 * game status, active block count and player movement. It then starts rounds over and over to
 * confirm that nine different kinds of block appear.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartButtonPlaysTheIntroThenBringsTheBlocksAndSetsThePlayerGoing()
    {
        Play.NewInstall();
        Play.Game.SkipGuide();

        string screen = Play.Do("click ButtonStart");
        Assert.DoesNotContain("[StartPanel]", screen);
        Assert.Equal(GameManager.gameStatusEnum.PreStart, Play.Game.gameStatus);

        // The 3.1 s wait has to outlast the intro, so that the status has moved on to Start.
        screen = Play.Do("wait 3.1");
        Assert.Contains("[CurrentPanel] Score: 0", screen);
        Assert.Equal(GameManager.gameStatusEnum.Start, Play.Game.gameStatus);
        Assert.Equal(4, Host.Objects.Count(o => o.activeInHierarchy && o.GetComponent<Block>() != null));
        // Height is read before and after 0.2 s of play, so a higher value shows the player is
        // moving upward.
        float y = Play.Find<Player>("Player").transform.position.y;
        Play.Do("wait 0.2");
        Assert.True(Play.Find<Player>("Player").transform.position.y > y);

        // Each block is drawn from the whole pool, so over many rounds every planet of the circle comes.
        HashSet<string> came = new HashSet<string>();
        for (int i = 0; i < 60; i++)
        {
            CircleManager.instance.GameOver();
            CircleManager.instance.InitBlock();
            // Stripping "(Clone)" lets every copy of one prefab count as a single name.
            came.UnionWith(Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Block>() != null).Select(o => o.name.Replace("(Clone)", "")));
        }
        Assert.Equal(9, came.Count);
    }
}
