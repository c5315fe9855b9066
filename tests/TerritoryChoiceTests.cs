/*
 * Walks the level-up territory choice from XP gain to a validated wild area. Gaining 20 XP raises
 * the player to level 2, puts LevelCreation into ChooseTerritory and hides the menu. Clicking a
 * wild area's spinning lock spawns an AreaBehavior with Cancel and Validate buttons. Cancel
 * destroys that area and restores the lock, while Validate keeps it and saves territory and XP to
 * the server. After the menu returns, the extra XP gives level 3 and the choice opens again.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class TerritoryChoiceTests
{
    /// <summary>
    /// Each click is followed by one frame so that anything the handler starts gets to run.
    /// </summary>
    private static void Click(GameObject button)
    {
        button.SendMessage("OnClick");
        Engine.Step(1f / 30);
    }

    [Fact]
    public void ALevelGainedOpensTheChoiceOfAWildAreaThatCancelUndoesAndValidateKeeps()
    {
        using (PlayerServer server = MacroMap.Build(2))
        {
            LevelCreation creation = LevelCreation.Instance;
            GameObject menu = GameObject.Find("Menu");
            WildArea wild = GameObject.Find("Level5").GetComponent<WildArea>();
            // The server's xp is polled until it reads 110 because the level-up save is
            // asynchronous.
            creation.StartCoroutine(creation.AddPlayerXPAndCheckLevelUp(20));
            Engine.Step(1f / 30);
            Assert.Equal(LevelCreation.LevelCreationState.ChooseTerritory, creation.State);
            Assert.False(menu.activeSelf);
            Assert.Equal(2, GameTools.Player.Level);
            TestServer.RunUntil(() => (int)TestServer.Player(server)["xp"] == 110);

            // After 2.1 s the extend-zone label exists, eight lock buttons are in the scene, this
            // lock spins and touch is enabled.
            Engine.Run(2.1f);
            Assert.NotNull(GameObject.Find("ExtendZonePosition").transform.Find("LabelExtendZone(Clone)"));
            Assert.Equal(8, Object.FindObjectsOfType(typeof(LockTerritoryButton)).Length);
            Assert.True(wild.LockTerritoryObj.GetComponent<TweenRotation>().enabled);
            Assert.Same(wild, wild.LockTerritoryObj.GetComponent<LockTerritoryButton>().Wild);
            Assert.False(UICamera.DisableTouch);
            Assert.True(creation.WaitingAreaExtension);

            Click(wild.LockTerritoryObj);
            AreaBehavior area = GameObject.Find("Level5").GetComponent<AreaBehavior>();
            // The new area fades in: its tree starts at alpha 0 and every sprite has reached 1
            // after 1.5 s.
            Assert.Equal(0f, area.transform.Find("Decorations/Tree").GetComponent<UISprite>().alpha);
            Engine.Run(1.5f);
            Assert.All(area.GetComponentsInChildren<UISprite>(), sprite => Assert.Equal(1f, sprite.alpha));
            Assert.Equal(new Vector3(150, -140, 0), area.GetComponentInChildren<ButtonCancel>().transform.localPosition);
            Assert.Equal(new Vector3(270, -140, 0), area.GetComponentInChildren<ButtonValidate>().transform.localPosition);

            Click(area.GetComponentInChildren<ButtonCancel>().gameObject);
            // Cancel destroys the area and drops it from Areas, re-enables the lock's collider and
            // stays in ChooseTerritory; half a second later a choice is awaited again.
            Assert.True(area == null);
            Assert.DoesNotContain(area, MacroLevelCommon.Instance.Areas);
            Assert.True(wild.gameObject.activeSelf);
            Assert.True(wild.LockTerritoryObj.collider.enabled);
            Assert.Equal(LevelCreation.LevelCreationState.ChooseTerritory, creation.State);
            Engine.Run(0.5f);
            Assert.True(creation.WaitingAreaExtension);

            Click(wild.LockTerritoryObj);
            area = GameObject.Find("Level5").GetComponent<AreaBehavior>();
            Engine.Run(1.5f);
            // This extra XP is what later lifts the local level to 3, while the server still
            // reports level 2 after the save.
            GameTools.Player.Xp += 200;
            Click(area.GetComponentInChildren<ButtonValidate>().gameObject);
            Assert.True(area.Buttons.activeSelf);
            Assert.True(area.Training.activeSelf);
            Assert.Equal(2, SuccesManager.Instance.GetVarData("AP013"));
            Assert.False(creation.WaitingAreaExtension);
            // Frames run until both the territory entry and the raised xp of 310 have reached the
            // server.
            TestServer.RunUntil(() => (int?)TestServer.Player(server)["territories"]?["5"] == 1 && (int)TestServer.Player(server)["xp"] == 310);
            Assert.Equal(1, (int)TestServer.Player(server)["territories"]["5"]);
            Assert.Equal(310, (int)TestServer.Player(server)["xp"]);
            Assert.Equal(2, (int)TestServer.Player(server)["level"]);

            Engine.Run(1.5f);
            Assert.True(menu.activeSelf);
            Engine.Run(1f);
            // Once the menu has shown and another second passed, the other locks have stopped
            // spinning and sit unrotated. The UI panel is fully opaque, and the level-up to 3 has
            // re-entered ChooseTerritory and hidden the menu again.
            GameObject otherLock = GameObject.Find("Level6").GetComponent<WildArea>().LockTerritoryObj;
            Assert.False(otherLock.GetComponent<TweenRotation>().enabled);
            Assert.Equal(Quaternion.identity, otherLock.transform.localRotation);
            Assert.Equal(1f, GameObject.Find("CameraUI").GetComponent<UIPanel>().alpha);
            Assert.Equal(3, GameTools.Player.Level);
            Assert.Equal(LevelCreation.LevelCreationState.ChooseTerritory, creation.State);
            Assert.False(menu.activeSelf);
        }
    }
}
