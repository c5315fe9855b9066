/*
 * Covers daily quests from login to reward. LoadBob starts TestServer with Bob's record, loads the
 * player and waits until GameTools.Player is set. The manager's quests are then driven through
 * DailyQuestSingleton, the quest panel, a quest container and the badge. Saved polls the server's
 * copy of a quest's progress, so each save is checked only once it has arrived. Missions holds
 * four missions; M9999 has no translation, and M3027's color_offset sets its colour relative to
 * Bob's.
 */
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using GameServer;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class DailyQuestTests
{
    private const string Missions = "\"missions\": {\"M2016\": {\"quantity\": 2, \"reward_type\": \"XP\", \"reward_quantity\": 50}, \"M3027\": {\"quantity\": 1, \"reward_type\": \"SC\", \"reward_quantity\": 20, \"color_offset\": 2}, \"M3011\": {\"quantity\": 2, \"reward_type\": \"HC\", \"reward_quantity\": 5}, \"M9999\": {\"quantity\": 1}}";

    // Bob (colour 1) logs in with the menu's badge in the scene; the server's clock is 22:15:40.
    private GameObject m_pastille;

    private PlayerServer LoadBob(string data)
    {
        Engine.Reset();
        m_pastille = new GameObject("DailyQuestItemPastille");
        m_pastille.AddComponent<NewPastilleBehavior>();
        PlayerPrefs.SetString("Login", "Bob");
        LevelAttack.PlayerToAttack = null;
        // Cleared so the wait below ends only on this load, not on a player left by an earlier
        // test.
        GameTools.Player = null;
        PlayerServer server = TestServer.Start("{\"Bob\": {\"name\": \"Bob\", \"player_color\": 1, \"server_time\": \"2026-12-14 22:15:40\", " + data + "}}");
        GameTools.LoadPlayer(null);
        TestServer.RunUntil(() => GameTools.Player != null);
        return server;
    }

    private static DailyQuest[] Quests()
    {
        return GameTools.Player.DailyQuestManager.DailyQuests.ToArray();
    }

    // The saved progress of the quest on the server, once it is there.
    private static JsonNode Saved(PlayerServer server, string id, int variableCount)
    {
        JsonNode saved = null;
        TestServer.RunUntil(delegate
        {
            // The ?[id] keeps a missing daily_quests entry or quest at null, so polling goes on
            // until the record appears with the expected count.
            saved = TestServer.Player(server)["daily_quests"]?[id];
            return saved != null && (int)saved["variable_count"] == variableCount;
        });
        return saved;
    }

    // A quest container as the panel's prefab holds it: every object and widget it names.
    private static GameObject AddContainer(string name)
    {
        GameObject go = new GameObject(name);
        DailyQuestContainer container = go.AddComponent<DailyQuestContainer>();
        // Each public GameObject field gets a child named after it, and each Component field a
        // child holding that component; the extra label and reward widgets follow.
        foreach (FieldInfo field in typeof(DailyQuestContainer).GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(container, Scene.Child(go, field.Name));
            }
            else if (field.FieldType.IsSubclassOf(typeof(Component)))
            {
                field.SetValue(container, Scene.Child(go, field.Name).AddComponent(field.FieldType));
            }
        }
        Scene.Add<UILabel>(container.FinishObj, "Label");
        container.XPRewardObj.AddComponent<UILabel>();
        container.SCRewardObj.AddComponent<UISprite>();
        container.HCRewardObj.AddComponent<UISprite>();
        return go;
    }

    [Fact]
    public void LoadingThePlayerBuildsTheQuestsFromTheMissionsAndStoresTheFirst()
    {
        SuccesManager.Instance.SetVarData("AP028", 4);
        using (PlayerServer server = LoadBob(Missions + ", \"last_quest_succes\": \"2026-12-12 09:00:00\""))
        {
            DailyQuest[] quests = Quests();
            // M9999 can't be translated, so the fourth quest is QUEST_UNAVAILABLE and the log
            // names it.
            Assert.Equal(new[] { "M2016", "M3027", "M3011", "QUEST_UNAVAILABLE" }, quests.Select(q => q.ID));
            Assert.Equal(new[] { DailyRewardType.XP, DailyRewardType.SOFT, DailyRewardType.HARD }, quests.Take(3).Select(q => q.DailyRewardType));
            // M3027's colour is Bob's 1 plus its color_offset 2, giving 3; quests without an
            // offset have -1.
            Assert.Equal(new[] { -1, 3, -1 }, quests.Take(3).Select(q => q.QuestColor));
            Assert.Equal(50, quests[0].rewardCount);
            Assert.Contains("Can't find translation for mission : 'M9999'", UnityEngine.Debug.Lines);
            // A last success two days before the server time sets the badge flag and resets AP028
            // from 4 to 0.
            Assert.True(GameTools.Player.DailyQuestManager.NeedShowPastille);
            Assert.Equal(0, SuccesManager.Instance.GetVarData("AP028"));
            // The first quest is saved on load with state_id 0.
            Assert.Equal(0, (int)Saved(server, "M2016", 0)["state_id"]);
        }
    }

    [Fact]
    public void SavedProgressIsTakenBackAndFewerThanThreeMissionsArePadded()
    {
        SuccesManager.Instance.SetVarData("AP028", 4);
        using (LoadBob("\"missions\": {\"M2016\": {\"quantity\": 2}}, \"daily_quests\": {\"M2016\": {\"state_id\": 0, \"variable_count\": 2}}, \"last_quest_succes\": \"2026-12-13 09:00:00\""))
        {
            DailyQuest[] quests = Quests();
            // One mission gives one quest; the other two slots are padded with QUEST_UNAVAILABLE.
            Assert.Equal(new[] { "M2016", "QUEST_UNAVAILABLE", "QUEST_UNAVAILABLE" }, quests.Select(q => q.ID));
            Assert.Equal(2, quests[0].CurrentValue);
            // The saved variable_count 2 reaches the quantity 2, so the quest loads Unlocked
            // although its state_id is 0.
            Assert.Equal(SuccesState.Unlocked, quests[0].State);
            Assert.False(GameTools.Player.DailyQuestManager.NeedShowPastille);
            // With the last success the day before, AP028 keeps 4 and no badge is needed.
            Assert.Equal(4, SuccesManager.Instance.GetVarData("AP028"));
        }
    }

    [Fact]
    public void PushingAdvancesAndStoresTheMatchingQuestUntilItIsUnlocked()
    {
        SuccesManager.Instance.SetVarData("AP027", 0);
        SuccesManager.Instance.SetVarData("AP028", 5);
        using (PlayerServer server = LoadBob(Missions + ", \"last_quest_succes\": \"2026-12-13 09:00:00\""))
        {
            DailyQuest[] quests = Quests();
            Saved(server, "M2016", 0);
            DailyQuestSingleton.Instance.PushDailyQuest(DailyQuestSingleton.LevelUp);
            // One LevelUp of the two needed leaves the quest Locked; the server then holds
            // variable_count 1 with state_id 0.
            Assert.Equal(SuccesState.Locked, quests[0].State);
            Assert.Equal(0, (int)Saved(server, "M2016", 1)["state_id"]);

            DailyQuestSingleton.Instance.PushDailyQuest(DailyQuestSingleton.LevelUp);
            Assert.Equal(SuccesState.Unlocked, quests[0].State);
            Saved(server, "M2016", 2);
            // The first unlock takes AP027 from 0 to 1 and AP028 from 5 to 6.
            Assert.Equal(1, SuccesManager.Instance.GetVarData("AP027"));
            Assert.Equal(6, SuccesManager.Instance.GetVarData("AP028"));

            LevelAttack.PlayerToAttack = new NetworkPlayer(JSONNode.Parse("{\"name\": \"Eve\", \"player_color\": 2}"));
            DailyQuestSingleton.Instance.PushDailyQuest(DailyQuestSingleton.DestroyTank);
            // Eve's colour 2 is not the quest's 3, so her tank counts nothing; at colour 3 the
            // quest unlocks.
            Assert.Equal(0, quests[1].CurrentValue);
            LevelAttack.PlayerToAttack.ColorID = 3;
            DailyQuestSingleton.Instance.PushDailyQuest(DailyQuestSingleton.DestroyTank);
            Assert.Equal(SuccesState.Unlocked, quests[1].State);
            Assert.Equal(2, SuccesManager.Instance.GetVarData("AP027"));
            // This second unlock raises AP027 to 2 but leaves AP028 at 6.
            Assert.Equal(6, SuccesManager.Instance.GetVarData("AP028"));

            LevelAttack.PlayerToAttack = GameTools.Player;
            // While the player attacks themself, the reset below leaves M2016 at 2 and M3011 keeps
            // the 1 from index 0.
            DailyQuestSingleton.Instance.SetSpecificInfo("M3011", 0);
            DailyQuestSingleton.Instance.PushDailyQuest("M3011", 3);
            DailyQuestSingleton.Instance.ResetQuest(DailyQuestSingleton.LevelUp);
            Assert.Equal(1, quests[2].CurrentValue);
            Assert.Equal(2, quests[0].CurrentValue);

            // With PlayerToAttack cleared, the same reset takes M2016 back to 0.
            LevelAttack.PlayerToAttack = null;
            DailyQuestSingleton.Instance.ResetQuest(DailyQuestSingleton.LevelUp);
            Assert.Equal(0, quests[0].CurrentValue);
        }
    }

    [Fact]
    public void M3011CountsEachIndexOnceAsABit()
    {
        using (LoadBob(Missions))
        {
            DailyQuest quest = Quests()[2];

            DailyQuestSingleton.Instance.SetSpecificInfo("M3011", 0);
            Assert.Equal(SuccesState.Locked, quest.State);
            DailyQuestSingleton.Instance.SetSpecificInfo("M3011", 2);

            // Indexes 0 and 2 set bits 1 and 4, so CurrentValue is 5 while GetCurrentValue counts
            // the 2 set bits, reaching the quantity 2.
            Assert.Equal(5, quest.CurrentValue);
            Assert.Equal(2, quest.GetCurrentValue());
            Assert.Equal(SuccesState.Unlocked, quest.State);
        }
    }

    [Fact]
    public void ThePanelShowsTheThreeQuestsAndTheTimeLeftAndTheBackKeyCloses()
    {
        using (LoadBob(Missions))
        {
            DailyQuest[] quests = Quests();
            quests[0].CurrentValue = 1;
            quests[1].State = SuccesState.Unlocked;
            quests[2].TresholdValue = 0;
            DailyQuestPanelControl panel = new GameObject("DailyQuestPanel").AddComponent<DailyQuestPanelControl>();
            panel.QuestContainer1 = AddContainer("Quest1");
            panel.QuestContainer2 = AddContainer("Quest2");
            panel.QuestContainer3 = AddContainer("Quest3");
            panel.RemainingTimeLabel = new GameObject("Time").AddComponent<UILabel>();
            panel.CloseButton = new GameObject("Close").AddComponent<UIButton>();
            bool closed = false;
            // The close button's onClick records the close, so the Escape press below can be seen
            // to trigger it.
            UIEventListener.Get(panel.CloseButton.gameObject).onClick = delegate { closed = true; };

            panel.OnActivation();
            Engine.Step(1f / 30);

            DailyQuestContainer first = panel.QuestContainer1.GetComponent<DailyQuestContainer>();
            DailyQuestContainer second = panel.QuestContainer2.GetComponent<DailyQuestContainer>();
            DailyQuestContainer third = panel.QuestContainer3.GetComponent<DailyQuestContainer>();
            Assert.Equal("Gain a level", first.Title.processedText);
            Assert.Equal("50", first.RewardCountLabel.text);
            Assert.True(first.XPRewardObj.activeSelf);
            Assert.False(first.SCRewardObj.activeSelf);
            Assert.False(first.RewardButton.gameObject.activeSelf);
            // CurrentValue 1 of quantity 2 gives 1/2 and a half bar; the quest isn't unlocked, so
            // no reward button shows.
            Assert.Equal("1/2", first.ProgressLabel.text);
            Assert.Equal(0.5f, first.ProgressBar.value);
            Assert.Equal("Destroy a tank of a yellow player", second.Title.processedText);
            Assert.True(second.SCRewardObj.activeSelf);
            Assert.True(second.RewardButton.gameObject.activeSelf);
            // Threshold 0 still shows 0/1 and an empty bar.
            Assert.Equal("0/1", third.ProgressLabel.text);
            Assert.Equal(0f, third.ProgressBar.value);
            // From the server's 22:15:40 to 23:59:59 is 01:44:19.
            Assert.Equal("01:44:19", panel.RemainingTimeLabel.text);

            Input.Press(KeyCode.Escape);
            Engine.Step(1f / 30);
            Assert.True(closed);
        }
    }

    [Fact]
    public void CollectingARewardCompletesTheQuestAndQueuesTheReward()
    {
        using (PlayerServer server = LoadBob(Missions))
        {
            DailyQuestContainer container = AddContainer("Quest").GetComponent<DailyQuestContainer>();
            container.DailyQuest = Quests()[0];
            container.DailyQuest.CurrentValue = 2;
            container.DailyQuest.VerifyQuest();
            container.Initialise();
            Saved(server, "M2016", 0);
            int xp = ScoringLevel.XPToAdd;

            container.GetReward();

            Assert.Equal(SuccesState.Completed, container.DailyQuest.State);
            // The reward of 50 XP is queued on ScoringLevel.XPToAdd.
            Assert.Equal(xp + 50, ScoringLevel.XPToAdd);
            Assert.True(container.FinishObj.activeSelf);
            for (int i = 0; i < 20; i++)
            {
                container.Initialise();
            }
            // Repeated Initialise calls leave FinishObj between heights -10 and 20.
            Assert.InRange(container.FinishObj.transform.localPosition.y, -10, 20);
            Assert.False(container.RewardButton.gameObject.activeSelf);
            // Completion is saved as state_id 2 with variable_count 2.
            Assert.Equal(2, (int)Saved(server, "M2016", 2)["state_id"]);
        }
    }

    [Fact]
    public void TheBadgeShowsOncePerUnlockedQuestOrNewDayUnlessTooltipSixIsSet()
    {
        using (LoadBob(Missions))
        {
            DailyQuestManager manager = GameTools.Player.DailyQuestManager;
            GameObject button = new GameObject("DailyQuestButton");
            button.SetActive(false);
            GameObject pastille = m_pastille;
            for (int i = 0; i < 20; i++)
            {
                manager.Update(button);
                Engine.Step(1f / 30);
            }
            // After 20 frames of Update the hidden button is shown and the badge has reached scale
            // one.
            Assert.True(button.activeSelf);
            Assert.Equal(Vector3.one, pastille.transform.localScale);

            manager.NeedShowPastille = false;
            manager.Update(button);
            Assert.False(pastille.activeSelf);

            Quests()[0].State = SuccesState.Unlocked;
            manager.Update(button);
            Assert.True(pastille.activeSelf);

            // A ToolTipsNeeded list built from 64 and 2 hides the badge even with an unlocked
            // quest.
            GameTools.Player.ToolTipsNeeded = GameTools.GetListFromConcatID(64, 2);
            manager.Update(button);
            Assert.False(pastille.activeSelf);
        }
    }
}
