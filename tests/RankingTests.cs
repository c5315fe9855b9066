/*
 * Builds ranking rows as their prefab holds them and checks how a row shows an entry. Covered are
 * name, score and colour, plus the outline and background for the local player. The tests also
 * cover title, medals and name plate, rank change indicators, viewing a player's level through the
 * test server, the upgrade prompt, and sorting by score.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class RankingTests
{
    /// <summary>
    /// Two players on the test server. Viewing Bob opens his level, while viewing Carl, whose game
    /// version differs, shows the upgrade prompt instead.
    /// </summary>
    private const string Players = "{\"Bob\": {\"name\": \"Bob\", \"player_color\": 4, \"game_version\": \"1.0\"}, \"Carl\": {\"name\": \"Carl\", \"player_color\": 1, \"game_version\": \"1.2\"}}";

    // A row of the ranking as its prefab holds it; Bob (colour 1) is the local player.
    private static RankingUIEntryContainer AddRow()
    {
        // Every row resets the local player to Bob with colour 1. The stored PlayerColor pref is
        // the outline colour checked later.
        GameTools.Player = new NetworkPlayer(JSONNode.Parse("{\"name\": \"Bob\", \"player_color\": 1}"));
        PlayerPrefs.SetString("Login", "Bob");
        PlayerPrefs.SetString("PlayerColor", "0;0.4;1;1");
        GameObject go = new GameObject("Row");
        RankingUIEntryContainer row = go.AddComponent<RankingUIEntryContainer>();
        row.NameLabel = Scene.Add<UILabel>(go, "Name");
        row.EloLabel = Scene.Add<UILabel>(Scene.Child(go, "Score"), "Elo");
        row.TitleLabel = Scene.Add<UILabel>(go, "TitleLabel");
        row.TitleSprite = Scene.Add<UISprite>(go, "TitleSprite");
        row.SpriteToColor = Scene.Add<UISprite>(go, "Color");
        row.SelfOutline = Scene.Add<UISprite>(go, "SelfOutline").gameObject;
        row.Background = Scene.Add<UISprite>(go, "Background");
        row.SelfColor = Color.white;
        row.OtherColor = Color.black;
        // Each indicator is the parent object, with its number in a child label.
        row.UpIndicator = Scene.Add<UILabel>(Scene.Child(go, "Up"), "Label").transform.parent.gameObject;
        row.DownIndicator = Scene.Add<UILabel>(Scene.Child(go, "Down"), "Label").transform.parent.gameObject;
        row.EqualIndicator = Scene.Child(go, "Equal");
        row.Medals = new List<UISprite> { Scene.Add<UISprite>(go, "Medal1"), Scene.Add<UISprite>(go, "Medal2"), Scene.Add<UISprite>(go, "Medal3") };
        row.GoldName = Scene.Add<UILabel>(go, "GoldName").gameObject;
        row.PlatiniumName = Scene.Add<UILabel>(go, "PlatinumName").gameObject;
        row.Zoom = Scene.Child(go, "Zoom");
        return row;
    }

    /// <summary>
    /// Every entry has rank 4 and older rank 7, so the first rank variation is a climb of 3.
    /// </summary>
    private static RankingEntry Entry(string name, int elo, string json, int title, params int[] medals)
    {
        RankingEntry entry = new RankingEntry();
        entry.Name = name;
        entry.Elo = elo;
        // A null json leaves the entry with no data of its own, and the row then takes the local
        // player's colour.
        entry.JsonNode = json == null ? null : JSONNode.Parse(json);
        entry.TitleID = title;
        entry.MedalsID = medals.ToList();
        entry.colorName = true;
        entry.Rank = 4;
        entry.OlderRank = 7;
        return entry;
    }

    [Fact]
    public void ThePlayersOwnRowShowsTheEntryOutlinedInThePlayersColour()
    {
        Engine.Reset();
        RankingUIEntryContainer row = AddRow();

        // Title 600 and medals 7 and 9; only the first two medal sprites are shown.
        row.Initialise(Entry("Bob", 1200, "{\"player_color\": 4}", 600, 7, 9));

        Assert.Equal("Bob", row.NameLabel.text);
        Assert.False(row.NameLabel.LocalisationAvailable);
        Assert.Equal("1200", row.EloLabel.text);
        Assert.True(row.EloLabel.gameObject.activeInHierarchy);
        // The colour comes from the entry's JSON player_color 4, not from the local player's
        // colour 1.
        Assert.Equal(ColorTool.GetColorFromIndex(4), row.SpriteToColor.color);
        Assert.True(row.SelfOutline.activeSelf);
        // The outline takes the PlayerColor pref, whose four components 0;0.4;1;1 give this
        // colour.
        Assert.Equal(new Color(0, 0.4f, 1, 1), row.SelfOutline.GetComponent<UISprite>().color);
        Assert.Equal(Color.white, row.Background.color);
        Assert.False(row.Zoom.activeSelf);
        Assert.Equal("Title_600", row.TitleLabel.text);
        Assert.True(row.TitleSprite.gameObject.activeSelf);
        Assert.Equal(new[] { "Medal_7", "Medal_9" }, row.Medals.Where(m => m.gameObject.activeSelf).Select(m => m.spriteName));
        // Title 600 shows the platinum name plate; the title-0 row in the next test shows the gold
        // one.
        Assert.True(row.PlatiniumName.activeSelf);
        Assert.False(row.GoldName.activeSelf);
        Assert.Equal("Bob", row.PlatiniumName.GetComponent<UILabel>().text);
    }

    [Fact]
    public void AnotherPlayersRowWithoutJsonTakesThePlayersColourAndHidesAZeroScore()
    {
        Engine.Reset();
        RankingUIEntryContainer row = AddRow();

        row.Initialise(Entry("Carl", 0, null, 0));

        Assert.Equal(ColorTool.GetColorFromIndex(1), row.SpriteToColor.color);
        // A zero score hides the Score parent of the elo label, and a non-zero score shows it
        // again.
        Assert.False(row.EloLabel.transform.parent.gameObject.activeSelf);
        row.Initialise(Entry("Carl", 1234, null, 0));
        Assert.True(row.EloLabel.transform.parent.gameObject.activeSelf);
        Assert.False(row.SelfOutline.activeSelf);
        Assert.Equal(Color.black, row.Background.color);
        // Zoom is hidden on the player's own row and shown on another player's row.
        Assert.True(row.Zoom.activeSelf);
        Assert.False(row.TitleLabel.gameObject.activeSelf);
        Assert.All(row.Medals, m => Assert.False(m.gameObject.activeSelf));
        Assert.True(row.GoldName.activeSelf);
        Assert.False(row.PlatiniumName.activeSelf);
    }

    [Fact]
    public void RankVariationShowsTheClimbTheDropOrNoChange()
    {
        Engine.Reset();
        RankingUIEntryContainer row = AddRow();
        row.Initialise(Entry("Carl", 10, null, 0));

        // From the older rank 7 to rank 4 is a climb, shown as 3.
        row.RankVariation();
        Assert.True(row.UpIndicator.activeSelf);
        Assert.Equal("3", row.UpIndicator.GetComponentInChildren<UILabel>().text);

        // With rank 6 and older rank 4, the change is 4 - 6 = -2, a drop.
        row.SetRank(6, 4);
        row.RankVariation();
        Assert.False(row.UpIndicator.activeSelf);
        Assert.Equal("-2", row.DownIndicator.GetComponentInChildren<UILabel>().text);

        // After this call the rank and older rank match, so only the equal indicator shows.
        row.SetRank(4);
        row.RankVariation();
        Assert.True(row.EqualIndicator.activeSelf);
        Assert.False(row.DownIndicator.activeSelf);
    }

    [Fact]
    public void ViewPlayerOpensThePlayersLevelToViewOnce()
    {
        Engine.Reset();
        RankingUIEntryContainer bob = AddRow();
        bob.Initialise(Entry("Bob", 10, null, 0));
        RankingUIEntryContainer carl = AddRow();
        carl.Initialise(Entry("Carl", 10, null, 0));
        // The statics are cleared so the assertions see only what this test's viewing sets.
        LevelAttack.ViewOnlyMode = false;
        LevelAttack.PlayerToAttack = null;
        using (TestServer.Start(Players))
        {
            bob.ViewPlayer();
            // Bob's request is made first, and Bob's level is the one that opens.
            carl.ViewPlayer();
            TestServer.RunUntil(() => CameraFade.Alpha > 0);
            // The player to attack is still unset when the fade begins; it is set only after the
            // fade has run.
            Assert.Null(LevelAttack.PlayerToAttack);
            Engine.Run(0.5f);
        }

        Assert.True(LevelAttack.ViewOnlyMode);
        Assert.Equal("Bob", LevelAttack.PlayerToAttack.Name);
        // The enemy colour is Bob's player_color 4 from the server, not the row's.
        Assert.Equal(ColorTool.GetColorFromIndex(4), GameTools.EnemyColor);
        Assert.Equal("LevelAttack", Application.loadedLevelName);
        Assert.Empty(UnityEngine.Debug.Lines);
    }

    [Fact]
    public void ANewerGameVersionOrAnErrorAllowsViewingAgain()
    {
        Engine.Reset();
        GameObject prompt = new GameObject("SoftUpgrade");
        prompt.AddComponent<SoftUpgrade>().Text = Scene.Add<UILabel>(prompt, "Text");
        // The prompt prefab that viewing instantiates; its clones are counted below.
        Resources.Add("SoftUpgrade", prompt);
        RankingUIEntryContainer nobody = AddRow();
        nobody.Initialise(Entry("Nobody", 10, null, 0));
        RankingUIEntryContainer carl = AddRow();
        carl.Initialise(Entry("Carl", 10, null, 0));
        using (PlayerServer server = TestServer.Start(Players))
        {
            nobody.ViewPlayer();
            // Carl is asked for on every frame until the first prompt appears.
            TestServer.RunUntil(delegate
            {
                carl.ViewPlayer();
                return GameObject.Find("SoftUpgrade(Clone)") != null;
            });
            // Asking again after that prompt is accepted and leads to a second prompt, two in all.
            carl.ViewPlayer();
            TestServer.RunUntil(() => Object.FindObjectsOfType(typeof(SoftUpgrade)).Length == 2);
        }

        Object[] prompts = Object.FindObjectsOfType(typeof(SoftUpgrade));
        Assert.Equal(2, prompts.Length);
        Assert.Equal("Replay_Update", ((SoftUpgrade)prompts[0]).Text.text);
        Assert.Equal(new Vector3(-5000, 5000, 0), ((SoftUpgrade)prompts[0]).transform.position);
        // Neither request opened a level.
        Assert.Equal("", Application.loadedLevelName);
    }

    [Fact]
    public void SortingPutsTheHighestScoreFirst()
    {
        Engine.Reset();
        List<RankingUIEntryContainer> rows = new List<RankingUIEntryContainer> { AddRow(), AddRow(), AddRow() };
        rows[0].SetElo(10);
        rows[1].SetElo(30);
        rows[2].SetElo(20);

        // List.Sort uses the rows' own comparison, which orders them by score from highest to
        // lowest.
        rows.Sort();

        Assert.Equal(new[] { 30, 20, 10 }, rows.Select(r => r.GetElo()));
    }
}
