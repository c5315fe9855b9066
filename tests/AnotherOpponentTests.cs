/*
 * Drives the button that picks another opponent. Each test resets the shared static flags, clicks
 * the button and lets TestServer answer or not. It then checks which level loads, who is attacked
 * and in which enemy colour.
 */
using UnityEngine;
using Xunit;

public class AnotherOpponentTests
{
    /// <summary>
    /// ViewOnlyMode starts true and ForcedAwake false so a test can see the click flip them; replay
    /// picks the branch that skips the server.
    /// </summary>
    private static AnotherOpponentButton AddButton(bool replay)
    {
        Engine.Reset();
        LevelAttack.ReplayMode = replay;
        LevelAttack.ViewOnlyMode = true;
        LevelAttack.PlayerToAttack = null;
        SceneManager.ForcedAwake = false;
        return new GameObject("AnotherOpponent").AddComponent<AnotherOpponentButton>();
    }

    [Theory]
    [InlineData("1;0;0;1", 2)]
    [InlineData("0;0.8;0;1", 3)]
    public void TheSamplePlayerIsAttackedInAColourFarFromThePlayers(string playerColor, int enemyColorIndex)
    {
        AnotherOpponentButton button = AddButton(false);
        PlayerPrefs.SetString("PlayerColor", playerColor);
        using (TestServer.Start("{\"SamplePlayer\": {\"name\": \"SamplePlayer\", \"player_color\": 2}}"))
        {
            button.OnClickNotified();
            // Runs until some level name is set; the first check below shows at least a second has
            // passed by then.
            TestServer.RunUntil(() => Application.loadedLevelName != "");
        }

        Assert.True(Time.time >= 1f);
        Assert.Equal("LevelAttack", Application.loadedLevelName);
        Assert.Equal(ColorTool.GetColorFromIndex(enemyColorIndex), GameTools.EnemyColor);
        Assert.Equal("SamplePlayer", LevelAttack.PlayerToAttack.Name);
        Assert.False(LevelAttack.ViewOnlyMode);
        Assert.True(SceneManager.ForcedAwake);
        Assert.Equal(1f, CameraFade.Alpha);
    }

    [Fact]
    public void AReplayReloadsTheLevelWithoutAskingTheServer()
    {
        AddButton(true).OnClickNotified();

        Assert.Equal("LevelAttack", Application.loadedLevelName);
        Assert.True(SceneManager.ForcedAwake);
        Assert.Null(GameObject.Find("NetworkWrapper"));
    }

    [Fact]
    public void AServerErrorStartsNothing()
    {
        AnotherOpponentButton button = AddButton(false);
        using (TestServer.Start("{}"))
        {
            button.OnClickNotified();
            // The condition never holds, so this runs to the bound of 60 and gives the failed
            // request every chance to start something.
            TestServer.RunUntil(() => false, 60);
        }

        Assert.Equal("", Application.loadedLevelName);
        Assert.Null(LevelAttack.PlayerToAttack);
        Assert.False(SceneManager.ForcedAwake);
    }
}
