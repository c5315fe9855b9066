/*
 * Tests the territory difficulty picker on an area built by MacroMap.Build. AddPicker assembles
 * the preview, four stars and the picker's buttons as the picker's code reads them, then runs one
 * step. Click sends OnClick and runs the engine long enough for the animations. The tests cover
 * opening and resetting the picker, buying a difficulty with the player's money and saving it on
 * the server, and switching the shown map per difficulty.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class DifficultyPickerTests
{
    private static GameObject Button(GameObject parent, string name)
    {
        GameObject button = Scene.Child(parent, name);
        button.AddComponent<Collider>();
        return button;
    }

    // The picker as the area's prefab holds it: a preview, four stars and the picker's buttons.
    private static ShowDifficultySelector AddPicker(AreaBehavior area)
    {
        GameObject root = Scene.Child(area.gameObject, "Camera");
        GameObject preview = Button(root, "Preview");
        preview.AddComponent<UISprite>();
        ShowDifficultySelector picker = preview.AddComponent<ShowDifficultySelector>();
        picker.DifficultiesStars = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject star = Scene.Child(root, "Star" + (i + 1));
            // Every star starts at local x 5; opening spreads them from there.
            star.transform.localPosition = new Vector3(5, 0, 0);
            star.AddComponent<UISprite>();
            Scene.Add<UISprite>(star, "Dark");
            TerritoryDifficultySelector selector = star.AddComponent<TerritoryDifficultySelector>();
            selector.DifficultyViewer = Scene.Add<UISprite>(star, "Viewer");
            selector.DifficultySelector = picker;
            picker.DifficultiesStars[i] = star;
        }
        foreach (GameObject star in picker.DifficultiesStars)
        {
            // Each star is given the other three.
            star.GetComponent<TerritoryDifficultySelector>().Others = picker.DifficultiesStars.Where(other => other != star).ToArray();
        }
        picker.ValidateButton = Button(root, "Validate");
        picker.CancelButton = Button(root, "Cancel");
        picker.TrainingButton = Scene.Add<AttackMyselfButton>(root, "Training").gameObject;
        picker.DifficultyBG = Scene.Child(root, "Background");
        Scene.Add<UISprite>(picker.DifficultyBG, "Inline_color");
        Scene.Add<UISprite>(picker.DifficultyBG, "Outline_color");
        picker.CurrentDifficultyStars = new[] { Scene.Add<UISprite>(root, "CurrentStar").gameObject };
        picker.TerritoryPrice = Button(root, "Price");
        picker.TerritoryPrice.AddComponent<LockTerritoryButton>();
        Scene.Add<UILabel>(picker.TerritoryPrice, "text");
        picker.TerritoryLock = Scene.Child(root, "TerritoryLock");
        Scene.Child(picker.TerritoryLock, "Lock1");
        Scene.Child(picker.TerritoryLock, "Lock2");
        // Four inline widths but three outline widths; opening on the first star shows
        // inlineWidths[0], 10.
        picker.inlineWidths = new[] { 10, 20, 30, 40 };
        picker.outlineWidths = new[] { 11, 21, 31 };
        Scene.Child(new GameObject("FrontUI"), "AnchorTopRight");
        Resources.Add("Macro3/Feedbacks/LabelChooseDifficulty", new GameObject("LabelChooseDifficulty"));
        Engine.Step(1f / 30);
        return picker;
    }

    private static void Click(GameObject button, float seconds = 0.3f)
    {
        button.SendMessage("OnClick");
        Engine.Run(seconds);
    }

    [Fact]
    public void APreviewClickOpensThePickerAndResetClosesIt()
    {
        using (MacroMap.Build(1, 3))
        {
            ShowDifficultySelector picker = AddPicker(MacroLevelCommon.Instance.Areas[0]);
            // In the Normal creation state a preview click doesn't open the picker; from NONE it
            // does and moves the state to ChooseDifficulty.
            LevelCreation.Instance.State = LevelCreation.LevelCreationState.Normal;
            Click(picker.gameObject);
            Assert.False(picker.DifficultyBG.activeSelf);

            LevelCreation.Instance.State = LevelCreation.LevelCreationState.NONE;
            Click(picker.gameObject);
            Assert.Equal(LevelCreation.LevelCreationState.ChooseDifficulty, LevelCreation.Instance.State);
            // Stars spread from x 5 in steps of 90; the first is scaled to 1.15 and the rest stay
            // at 1.
            Assert.Equal(new[] { 5f, 95f, 185f, 275f }, picker.DifficultiesStars.Select(star => star.transform.localPosition.x));
            Assert.Equal(1.15f * Vector3.one, picker.DifficultiesStars[0].transform.localScale);
            Assert.Equal(Vector3.one, picker.DifficultiesStars[1].transform.localScale);
            Assert.All(MacroLevelCommon.Instance.Areas, area => Assert.False(area.CostSprite.activeSelf));
            Assert.True(picker.ValidateButton.activeSelf);
            Engine.Run(1f);
            // One second in, the tips root holds the labels Tuto_57 and Tuto_58.
            Assert.Equal(new[] { "Tuto_57", "Tuto_58" }, GameObject.Find("DiffTipsRoot").GetComponentsInChildren<UILabel>().Select(label => label.text));

            Assert.True(picker.TerritoryLock.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(picker.TerritoryLock.transform.GetChild(1).gameObject.activeSelf);
            // Only the first star's child sprite lacks the _off suffix.
            Assert.Equal(new[] { "Switch_Map_0005", "Switch_Map_0006_off", "Switch_Map_0007_off", "Switch_Map_0008_off" }, picker.DifficultiesStars.Select(star => star.transform.GetChild(0).GetComponent<UISprite>().spriteName));
            Assert.Equal(10, picker.DifficultyBG.transform.Find("Inline_color").GetComponent<UISprite>().width);

            // Reset closes over time: one step later the background still shows, and 0.3 s later
            // the stars are hidden and back at x 5, with the background and Validate off.
            picker.Reset();
            Engine.Step(1f / 30);
            Assert.True(picker.DifficultyBG.activeSelf);
            Engine.Run(0.3f);
            Assert.All(picker.DifficultiesStars, star => Assert.False(star.activeSelf));
            Assert.Equal(5f, picker.DifficultiesStars[3].transform.localPosition.x, 2);
            Assert.False(picker.DifficultyBG.activeSelf);
            Assert.False(picker.ValidateButton.activeSelf);
        }
    }

    [Fact]
    public void AnUnownedDifficultyShowsItsPriceWhichBuysItWithEnoughMoney()
    {
        using (PlayerServer server = MacroMap.Build(1))
        {
            ShowDifficultySelector picker = AddPicker(MacroLevelCommon.Instance.Areas[0]);
            Click(picker.gameObject);

            // Picking the second star swaps Level1 for an area with SubId 2; that difficulty isn't
            // owned, so its price of 50 shows instead of Validate, bound to that area and
            // difficulty 2.
            Click(picker.DifficultiesStars[1]);
            AreaBehavior medium = GameObject.Find("Level1").GetComponent<AreaBehavior>();
            Assert.Equal(2, medium.SubId);
            Assert.False(picker.ValidateButton.activeSelf);
            Assert.True(picker.TerritoryPrice.activeSelf);
            Assert.Equal("50", picker.TerritoryPrice.GetComponentInChildren<UILabel>().text);
            LockTerritoryButton price = picker.TerritoryPrice.GetComponent<LockTerritoryButton>();
            Assert.Same(medium, price.Area);
            Assert.Equal(2, price.Info.Difficulty);

            // 30 is short of the price 50, so nothing is bought; with 60 the purchase leaves 10,
            // swaps the price for Validate and re-enables star clicks.
            GameTools.Player.Money = 30;
            Click(picker.TerritoryPrice);
            Assert.False(GameTools.Player.OwnTerritoryDifficulty(1, 2));
            GameTools.Player.Money = 60;
            Click(picker.TerritoryPrice, 1.2f);
            Assert.Equal(10, GameTools.Player.Money);
            Assert.True(picker.ValidateButton.activeSelf);
            Assert.False(picker.TerritoryPrice.activeSelf);
            Assert.False(TerritoryDifficultySelector.DisableClick);
            // Waits for the purchase to reach the server as territories "1" = 2 before reading it.
            TestServer.RunUntil(() => (int?)TestServer.Player(server)["territories"]?["1"] == 2);
            Assert.Equal(2, (int)TestServer.Player(server)["territories"]["1"]);

            // The fourth star shows neither the price nor Validate.
            Click(picker.DifficultiesStars[3]);
            Assert.False(picker.TerritoryPrice.activeSelf);
            Assert.False(picker.ValidateButton.activeSelf);
        }
    }

    [Fact]
    public void AStarClickShowsThatDifficultysMapLoadedOnceOrTheEasyMapWhenMissing()
    {
        using (MacroMap.Build(1))
        {
            AreaBehavior easy = MacroLevelCommon.Instance.Areas[0];
            ShowDifficultySelector picker = AddPicker(easy);
            // Level_Hard_1 is registered as null so the hard map is missing; the children added
            // here mark which map each area was built from.
            Resources.Add("Territories/Level_Hard_1", null);
            Resources.Add("Territories/Level_Easy_0", MacroMap.AreaMap("Level_Easy_0", 0).gameObject);
            Scene.Child((GameObject)Resources.Load("Territories/Level_Easy_0"), "Easy0");
            Scene.Child((GameObject)Resources.Load("Territories/Level_Medium_1"), "Medium1");
            Click(picker.gameObject);

            Click(picker.DifficultiesStars[1]);
            AreaBehavior medium = GameObject.Find("Level1").GetComponent<AreaBehavior>();
            Assert.Equal(2, medium.SubId);
            Assert.NotNull(medium.transform.Find("Medium1"));
            Assert.False(easy.gameObject.activeSelf);
            // The picker, under the area's Camera child, moves with the shown area.
            Assert.Same(medium.transform, picker.transform.parent.parent);
            // Going back to easy and then to medium gives the same area objects, so each map is
            // made once.
            Click(picker.DifficultiesStars[0]);
            Assert.Same(easy, GameObject.Find("Level1").GetComponent<AreaBehavior>());
            Click(picker.DifficultiesStars[1]);
            Assert.Same(medium, GameObject.Find("Level1").GetComponent<AreaBehavior>());

            // The missing hard map falls back to Level_Easy_0, with SubId 3, and the log names the
            // miss.
            Click(picker.DifficultiesStars[2]);
            AreaBehavior hard = GameObject.Find("Level1").GetComponent<AreaBehavior>();
            Assert.Equal(3, hard.SubId);
            Assert.NotNull(hard.transform.Find("Easy0"));
            Assert.Contains("Can't find  Level_Hard_1", UnityEngine.Debug.Lines);

            // Clicking the shown difficulty again keeps the same area; its star shows
            // Switch_Map_0010.
            Click(picker.DifficultiesStars[2]);
            Assert.Same(hard, GameObject.Find("Level1").GetComponent<AreaBehavior>());
            Assert.Equal("Switch_Map_0010", picker.DifficultiesStars[2].GetComponent<UISprite>().spriteName);

            // With DisableClick set, a star click leaves the hard area in place; the easy star
            // shows Switch_Map_0002.
            TerritoryDifficultySelector.DisableClick = true;
            Click(picker.DifficultiesStars[0]);
            Assert.Same(hard, GameObject.Find("Level1").GetComponent<AreaBehavior>());
            Assert.Equal("Switch_Map_0002", picker.DifficultiesStars[0].GetComponent<UISprite>().spriteName);
        }
    }
}
