/*
 * Fills the panel's three cards from the player's first three DailyQuests on activation. Each
 * frame it shows the time left until the server's day ends, and a back-button press closes the
 * panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DailyQuestPanelControl : MonoBehaviour
{
    public GameObject QuestContainer1;
    public GameObject QuestContainer2;
    public GameObject QuestContainer3;

    public List<UISprite> SpriteToTint;

    public UILabel RemainingTimeLabel;

    public NewPastilleBehavior Pastille;

    public UIButton CloseButton;

    private bool m_initialised;

    public void OnActivation()
    {
        // Needs at least three quests, which the padding in Create provides.
        FillQuestContainer(QuestContainer1,GameTools.Player.DailyQuestManager.DailyQuests[0]);
        FillQuestContainer(QuestContainer2,GameTools.Player.DailyQuestManager.DailyQuests[1]);
        FillQuestContainer(QuestContainer3,GameTools.Player.DailyQuestManager.DailyQuests[2]);
    }

    void FillQuestContainer(GameObject containerGO, DailyQuest dailyQuest)
    {
        DailyQuestContainer cont = containerGO.GetComponent<DailyQuestContainer>();
        cont.DailyQuest = dailyQuest;
        cont.Initialise();
    }

    public void Update()
    {
        if(GameTools.Player == null)
        {
            return;
        }

        // A back-button press triggers the close button and skips the clock update this frame.
        if (BackButtonHelper.IsBackDown(false))
        {
            CloseButton.OnPress(true);
            return;
        }

        DateTime serverTime = GameTools.Player.ServerTime;
        // Server time is advanced by the real seconds passed since it was fetched, then counted
        // down to midnight: a server time of 21:15:40 shows 02:44:19.
        serverTime += new System.TimeSpan(0, 0, (int)(Time.realtimeSinceStartup - GameTools.Player.TimeGetServerTime));
        int hour = System.Math.Max(0, 23 - serverTime.Hour);
        int min = System.Math.Max(0, 59 - serverTime.Minute);
        int sec = System.Math.Max(0, 59 - serverTime.Second);
        RemainingTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);


        if (!m_initialised)
        {
            m_initialised = true;
        }
    }
}
