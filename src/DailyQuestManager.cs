/*
 * Holds the player's daily quests. It builds them from the day's mission JSON merged with saved
 * progress, then advances them as game events report progress through CheckAdvanceQuest,
 * CheckParticularAdvanceQuest and ResetQuest. Each DailyQuest stores itself to the server on
 * change. It turns Unlocked when its counted value reaches the threshold and Completed when the
 * reward is collected. The manager also sets counters AP027 and AP028 in SuccesManager from quest
 * counts and the last success date, and each Update it toggles the pastille on the daily quest
 * button. Create must run first; until then DailyQuests is null and the progress calls return
 * early.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Communication.Services;
using SimpleJSON;

public class DailyQuestManager
{
    public List<DailyQuest> DailyQuests;
    /// <summary>
    /// Set when Create finds no saved progress. It keeps the pastille shown until cleared from
    /// outside through NeedShowPastille.
    /// </summary>
    bool m_needShowPastille;
    DateTime m_lastSuccesDate;
    /// <summary>
    /// Pastille state from the last check, so the pastille is only switched when the wanted state
    /// changes.
    /// </summary>
    bool m_previousPastilleActive;
    public bool NeedShowPastille {
        get { return m_needShowPastille; }
        set { m_needShowPastille = value; }
    }

    private NewPastilleBehavior Pastille;

    public void Create(JSONNode node, int color, JSONNode currentQuestNode)
    {
        DailyQuests = new List<DailyQuest>();

        // GameObject.Find only returns active objects, so the pastille must be active in the scene
        // when Create runs. It is then hidden until CheckDrawPastille decides.
        GameObject pastilleGO = GameObject.Find("DailyQuestItemPastille");
        Pastille = pastilleGO.GetComponent<NewPastilleBehavior>();
        pastilleGO.SetActive(false);

        Dictionary<string, int> statedDict = new Dictionary<string, int>();
        Dictionary<string, int> varDict = new Dictionary<string, int>();

        // Saved progress is keyed by mission ID: state_id holds the SuccesState as an int and
        // variable_count holds the raw CurrentValue.
        if (currentQuestNode != null && currentQuestNode.ChildrenDict != null)
        {
            foreach (KeyValuePair<string, JSONNode> pair in currentQuestNode.ChildrenDict)
            {
                JSONNode questJSON = pair.Value;
                statedDict.Add(pair.Key, questJSON["state_id"].AsInt);
                varDict.Add(pair.Key, questJSON["variable_count"].AsInt);
            }
        }

        foreach (KeyValuePair<string, JSONNode> pair in node.ChildrenDict)
        {
            string key = pair.Key;
            // A key whose translation is the key itself has no translation. It becomes a
            // QUEST_UNAVAILABLE placeholder in the same slot and still counts toward the three
            // missions below.
            if (TranslationBase.Instance.GetTranslationFor(key) == key)
            {
                DailyQuest quest1 = new DailyQuest();
                quest1.ID = "QUEST_UNAVAILABLE";
                quest1.Localisation = "QUEST_UNAVAILABLE";
                DailyQuests.Add(quest1);
                UnityEngine.Logger.LogError("Can't find translation for mission : '" + key + "'", UnityEngine.LogLevel.Error, "NONE");
                continue;
            }


            JSONNode missionNode = pair.Value;
            DailyQuest quest = new DailyQuest();
            quest.ID = key;
            quest.TresholdValue = missionNode["quantity"].AsInt;
            string rewardType = (string)missionNode["reward_type"];
            // Reward types other than XP, SC and HC leave DailyRewardType at its default.
            if (rewardType == "XP")
            {
                quest.DailyRewardType = DailyRewardType.XP;
            }
            if (rewardType == "SC")
            {
                quest.DailyRewardType = DailyRewardType.SOFT;
            }
            if (rewardType == "HC")
            {
                quest.DailyRewardType = DailyRewardType.HARD;
            }

            quest.Localisation = pair.Key;
            if (missionNode["color_offset"] != null)
            {
                // Colors wrap over six values: offset 4 with player color 3 gives 7 % 6 = 1.
                // Without color_offset the quest takes -1 and accepts progress of any color.
                quest.QuestColor = (missionNode["color_offset"].AsInt + color) % 6;
            }
            else
            {
                quest.QuestColor = -1;
            }
            quest.rewardCount = missionNode["reward_quantity"].AsInt;

            // Missions without saved progress keep their default state and a CurrentValue of zero.
            if (statedDict.ContainsKey(key))
            {
                quest.State = (SuccesState)statedDict[key];
                quest.CurrentValue = varDict[key];
            }

            DailyQuests.Add(quest);

            // This runs after saved values are applied. A mission already at its threshold,
            // including one with quantity 0 and no progress, comes back Unlocked unless it is
            // Completed.
            quest.VerifyQuest();
        }

        // Allow only 3 mission by day
        if (node.ChildrenDict.Count < 3)
        {
            // Pads the list to three entries because the panel reads indices 0 to 2; when there
            // are more than three missions, all of them are kept.
            for (int i = node.ChildrenDict.Count; i < 3; i++)
            {
                DailyQuest quest1 = new DailyQuest();
                quest1.ID = "QUEST_UNAVAILABLE";
                quest1.Localisation = "QUEST_UNAVAILABLE";
                DailyQuests.Add(quest1);
            }
        }

        // With no saved progress at all, the pastille is forced on and the first quest is sent to
        // the server through StoreQuest.
        if ((currentQuestNode == null || currentQuestNode.ChildrenDict == null || currentQuestNode.ChildrenDict.Count == 0))
        {
            NeedShowPastille = true;
            SetEmptyQuest();
        }
        
      
    }

    private void SetEmptyQuest()
    {
        if (DailyQuests.Count > 0)
        {
            DailyQuests[0].StoreQuest();
        }
    }
    
    public void Update(GameObject dailyQuestButton)
    {
        CheckDrawPastille(dailyQuestButton);
    }

    void CheckDrawPastille(GameObject dailyQuestButton)
    {
        bool show = NeedDrawPastille();
        // The pastille appears only when daily quests are enabled globally and NeedDrawPastille
        // agrees.
        bool active = (show && GlobalsVariables.DailyQuestEnable);

        // The quest button is revealed with a scale bump on the first check where quests are
        // enabled while the button is hidden.
        if (GlobalsVariables.DailyQuestEnable && !dailyQuestButton.activeSelf)
        {
            dailyQuestButton.SetActive(true);
            GenericTool.TweenScaleBumpIn(dailyQuestButton, Vector3.one);
        }

        // setNewIcon is called only on the check where the pastille turns on, not on every frame
        // it stays visible.
        if (m_previousPastilleActive != active)
        {
            if (active)
            {
                Pastille.gameObject.SetActive(true);
                Pastille.setNewIcon();
            }
            else
            {
                Pastille.gameObject.SetActive(false);
            }
        }
        m_previousPastilleActive = active;
    }

    bool NeedDrawPastille()
    {
        bool hasPassed = true;
        if(GameTools.Player == null)
        {
            return false;
        }
        // A true entry 6 in ToolTipsNeeded hides the pastille; lists with 6 or fewer entries never
        // do.
        bool tuto_8 = GameTools.Player != null &&
                        GameTools.Player.ToolTipsNeeded != null &&
                        GameTools.Player.ToolTipsNeeded.Count > 6 &&
                        GameTools.Player.ToolTipsNeeded[6] == hasPassed;

        // The pastille shows when NeedShowPastille forces it, or when any quest is Unlocked and
        // waiting to be collected.
        return (NeedShowPastille || HasCompleteOnQuest()) && !tuto_8;
    }


    bool HasCompleteOnQuest()
    {
        if(GameTools.Player == null)
        {
            return false;
        }

        return this.HasCompleteOneQuest();
    }

    public void SetLastQuestSucces(string str)
    {
        // The quoted text "null", like an empty string, counts as no date. DateTime.MinValue then
        // makes every day-difference check below pass.
        if (!string.IsNullOrEmpty(str) && str != "\"null\"")
        {
            m_lastSuccesDate = GameTools.ParseDate(str);
            return;
        }
        m_lastSuccesDate = DateTime.MinValue;
    }

    public void VerifyDailyQuestSucces()
    {
        DateTime serverTime = GameTools.Player.ServerTime;

        // This compares calendar dates, not elapsed time. A last success on Monday at 23:00 and a
        // server time of Wednesday at 00:10 give 2 days, which resets AP028 to 0.
        if ((serverTime.Date - m_lastSuccesDate.Date).TotalDays >= 2)
        {
            SuccesManager.Instance.SetVarData("AP028", 0);
        }
    }

    public void CheckAdvanceQuest(string questID, int amount, int color = -1)
    {
        if (DailyQuests == null)
        {
            return;
        }

        // Counts quests that are not Locked before and after advancing, so a quest newly reached
        // by this event can be detected.
        int CompletedQuestCountBefore = 0;
        foreach (DailyQuest quest in DailyQuests)
        {
            if (quest.State != SuccesState.Locked)
            {
                CompletedQuestCountBefore++;
            }
        }

        foreach (DailyQuest quest in this.DailyQuests)
        {
            // IDs match case-insensitively, and only quests still Locked advance, so progress
            // after a quest is reached is ignored.
            if (string.Compare(questID, quest.ID, true) == 0  && quest.State == SuccesState.Locked)
            {
                // The color filter applies only when both the event and the quest carry a color.
                // Event color 2 advances a quest of color 2 or -1 but skips one of color 4.
                if (color != -1 && quest.QuestColor != -1 && color != quest.QuestColor)
                {
                    continue;
                }
                quest.Advance(amount);
            }
        }

        int CompletedQuestCountAfter = 0;
        foreach (DailyQuest quest in DailyQuests)
        {
            if (quest.State != SuccesState.Locked)
            {
                CompletedQuestCountAfter++;
            }
        }

        // AP027 receives the absolute count of non-Locked quests, not an increment.
        SuccesManager.Instance.SetVarData("AP027", CompletedQuestCountAfter);


        if (CompletedQuestCountAfter > CompletedQuestCountBefore)
        {
            CheckQuestSuccesDayByDay();
        }

    }

    /// <summary>
    /// Called only when a quest has just left Locked. A first success on a later calendar day adds
    /// 1 to AP028; on the same day it adds 1 only if AP028 is 0, as after a reset by
    /// VerifyDailyQuestSucces. The date then moves to now, so later successes the same day add
    /// nothing while AP028 is above 0.
    /// </summary>
    void CheckQuestSuccesDayByDay()
    {
        DateTime serverTime = GameTools.Player.ServerTime;

        if ((serverTime.Date - m_lastSuccesDate.Date).TotalDays >= 1)
        {
            SuccesManager.Instance.AddVarData("AP028", 1);
        }
        else if (SuccesManager.Instance.GetVarData("AP028") == 0)
        {
            SuccesManager.Instance.AddVarData("AP028", 1);
        }
        m_lastSuccesDate = serverTime;
    }

    public void CheckParticularAdvanceQuest(string mission, int newIndex)
    {
        if (DailyQuests == null)
        {
            return;
        }
        foreach (DailyQuest quest in this.DailyQuests)
        {
            if (string.Compare(mission, quest.ID, true) == 0 && quest.State == SuccesState.Locked)
            {
                // Only mission M3011 is handled here; its CurrentValue is a bit mask where flag i
                // is worth 2^i. The flags are padded with false up to newIndex, newIndex is set,
                // and the mask is rebuilt as a sum of powers of two. For example, mask 5 (flags 0
                // and 2) plus newIndex 3 gives 1 + 4 + 8 = 13, while setting an index already set
                // leaves the value unchanged.
                if (mission == "M3011")
                {
                    int doneBits = quest.CurrentValue;
                    List<bool> doneIndexes = GameTools.GetListFromConcatID(doneBits, 2);
                    while (doneIndexes.Count < newIndex + 1)
                    {
                        doneIndexes.Add(false);
                    }
                    doneIndexes[newIndex] = true;
                    doneBits = 0;
                    for (int i = 0; i < doneIndexes.Count; i++)
                    {
                        if (doneIndexes[i])
                        {
                            doneBits += (int)(Mathf.Pow(2, i));
                        }
                    }

                    quest.CurrentValue = doneBits;

                    quest.VerifyQuest();
                    quest.StoreQuest();
                }

            }
        }

        // Runs on every call, matched or not, so the AP028 reset check also happens here.
        VerifyDailyQuestSucces();
      
    }

    public void ResetQuest(string questID)
    {
        if (DailyQuests == null)
        {
            return;
        }

        foreach (DailyQuest quest in this.DailyQuests)
        {
            // Unlike advancing, resetting ignores state: a matching Unlocked or Completed quest
            // also drops to zero, though its state stays as it was.
            if (string.Compare(questID, quest.ID, true) == 0)
            {
                quest.Reset();
            }
        }
    }

    /// <summary>
    /// True when any quest has reached its threshold but has not been collected yet.
    /// </summary>
    public bool HasCompleteOneQuest()
    {
        if (DailyQuests == null)
        {
            return false;
        }
        foreach (DailyQuest quest in DailyQuests)
        {
            if (quest.State == SuccesState.Unlocked)
            {
                return true;
            }
        }

        return false; 
    }
}

/// <summary>
/// One quest's threshold, progress, reward and color, with its state moved to Unlocked by
/// VerifyQuest and to Completed by OnCollectReward.
/// </summary>
public class DailyQuest
{

    public SuccesState State;
    #region properties
    public string ID;

    public string Localisation;
    public int TresholdValue;

    public int CurrentValue;

    public int rewardCount;

    public DailyRewardType DailyRewardType;
    #endregion

    public int QuestColor;

    public void Advance(int amount)
    {
        this.CurrentValue += amount;
        StoreQuest();
        this.VerifyQuest();
    }

    public void Reset()
    {
        this.CurrentValue = 0;
        StoreQuest();
    }

    public void VerifyQuest()
    {
        int v = GetCurrentValue();

        // Reaching the threshold unlocks the quest. A Completed quest is never moved back, and
        // nothing here returns a quest to Locked.
        if (v >= TresholdValue && State != SuccesState.Completed)
        {
            State = SuccesState.Unlocked;
        }
    }

    public int GetCurrentValue()
    {
        // For M3011, progress is the number of true flags that GetListFromConcatID reads from the
        // bit mask, not the mask value itself.
        if(ID == "M3011")
        {
            if (this.CurrentValue == 0)
            {
                return 0;
            }

            List<bool> doneIndexes = GameTools.GetListFromConcatID(this.CurrentValue, 2);
            int count = 0;
            for (int i = 0; i < doneIndexes.Count; i++)
            {
                if (doneIndexes[i])
                {
                    count++;
                }
            }

            return count;
        }

        return CurrentValue;
    }

    /// <summary>
    /// Sends the current value and state with no callback.
    /// </summary>
    public void StoreQuest()
    {
        NetworkWrapper.Instance.UpdateDailyQuest(ID, CurrentValue, (int)State, null);
    }

    public void OnCollectReward()
    {
        AudioController.Play("Gui_Achievements_Buy");
        // The reward is added to the ScoringLevel pending total that matches its type; CARD
        // rewards add nothing here.
        State = SuccesState.Completed;
        ScoringLevel.XPToAdd += this.DailyRewardType == DailyRewardType.XP ? rewardCount : 0;
        ScoringLevel.MedalToAdd += this.DailyRewardType == DailyRewardType.SOFT ? rewardCount : 0;
        ScoringLevel.PrismToAdd += this.DailyRewardType == DailyRewardType.HARD ? rewardCount : 0;

        NetworkWrapper.Instance.UpdateDailyQuest(ID, CurrentValue, (int)State, UpdateDailyQuestResult);
    }

    void UpdateDailyQuestResult(HttpServiceJSONCall.ConnectionState connectionState, JSONNode jsonNode)
    {
        if (connectionState.Status == HttpServiceJSONCall.ConnectionStateStatus.Error)
        {
          return;
        }
    }
}
