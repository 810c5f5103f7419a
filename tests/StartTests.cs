/*
 * Plays the game through Program's text commands, with output written to a StringWriter. Start
 * enters the welcome tutorial, and click commands act on named objects or scene buttons. Unknown
 * names and commands are reported while Run still returns true; quit returns false, and Quit then
 * saves user data and tutorial progress to prefs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TypedCommandsPlayTheGameAndQuitSaves()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        MonsterManager.Instance.MonsterManagerRefresh();
        TutorialManager.TutorialProgress = 0;
        UserData.Instance.Food = 20;
        StringWriter output = new StringWriter();
        Program game = new Program(output);

        game.Start();
        Assert.Equal((int)TutorialState.WELCOM, TutorialManager.TutorialProgress);
        Monster first = MonsterManager.Instance.GetActiveMonsters()[0];
        // Three message clicks reach the feeding step and one panel click feeds once, taking food
        // from 20 to 19.
        foreach (string line in new[] { "click goMessage", "click goMessage", "click goMessage", "click activeMonPanel", "click nothing", "jump" })
            Assert.True(game.Run(line));
        Assert.Equal((int)TutorialState.FEED_TUTORIAL1, TutorialManager.TutorialProgress);
        Assert.Equal(19, UserData.Instance.Food);
        Assert.True(first.Exp >= GameConfig.instance.feedExp);
        Assert.Contains("no object named nothing", output.ToString());
        Assert.Contains("unknown command: jump", output.ToString());

        Assert.True(game.Run("click WorldMap"));
        Assert.Equal("WorldMap", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("BottomPanel"));

        UserData.Instance.Food = 7;
        Assert.False(game.Run("quit"));
        game.Quit();
        Assert.Equal(7, PlayerPrefsManager.GetUserData().Food);
        Assert.Equal((int)TutorialState.FEED_TUTORIAL1, PlayerPrefsManager.GetTutorialProgress());
    }
}
