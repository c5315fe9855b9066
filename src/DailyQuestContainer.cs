/*
 * Shows one daily quest on a card. Initialise reads the assigned DailyQuest and sets the title,
 * the reward icon and count, and the claim button; a collected quest instead gets a greyed
 * finished look with a randomly placed stamp. Update then polls the quest each frame, shows the
 * claim button once the quest turns Unlocked, and refreshes the progress bar. GetReward collects
 * the reward and re-runs Initialise through SuccessAnimation, which switches the card to its
 * finished look. DailyQuest must be set before Initialise, and Update does nothing until
 * Initialise has run once.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DailyQuestContainer : MonoBehaviour
{
    public DailyQuest DailyQuest;

    public UILabel Title;
    public UILabel Description;

    public UIButton RewardButton;
    public UIGrid RewardGrid;
    public GameObject StepsParent;
    /// <summary>
    /// Last quest state the card was drawn for; Update compares it with the live state to notice
    /// changes.
    /// </summary>
    public SuccesState UIState;
    public UILabel RewardCountLabel;

    public GameObject XPRewardObj;
    public GameObject SCRewardObj;
    public GameObject HCRewardObj;

    public GameObject MineRewardObj;
    public GameObject GeyserObj;
    public GameObject Tank1Obj;
    public GameObject Tank2Obj;
    public GameObject Tank3Obj;
    public GameObject Soldier1Obj;
    public GameObject Soldier2Obj;
    public GameObject Soldier3Obj;
    public GameObject Turret3Obj;
    public GameObject Card;

    public GameObject FinishObj;
    public GameObject IconAtt;
    public GameObject IconDef;
    public GameObject IconPro;

    public GameObject XSprite;
    public GameObject RewardRect;

    public UISlider ProgressBar;
    public UILabel ProgressLabel;

    public TextAsset File;

    private bool m_initialised;
    // The stamp's place on the card, which each random offset starts from.
    private Vector3 m_finishPosition;

    public void Initialise()
    {
        // The stamp's home position is read only on the first call, because
        // InitialiseCompleteState overwrites localPosition; reading it again later would stack one
        // random offset on top of another.
        if (!m_initialised)
        {
            m_finishPosition = FinishObj.transform.localPosition;
        }

        UIState = DailyQuest.State;

        // QuestColor -1 means the quest has no color. Otherwise the translated color name becomes
        // the title's parameter, in a fresh list each call so parameters don't pile up.
        if (DailyQuest.QuestColor != -1)
        {
            // A second call reuses the title's UILabelParameters.
            UILabelParameters titleParameters = this.Title.GetComponent<UILabelParameters>();
            if (titleParameters == null)
                titleParameters = this.Title.gameObject.AddComponent<UILabelParameters>();
            titleParameters.Parameters = new List<string>();
            string colorName = TranslationBase.Instance.GetTranslationFor("Color_" + DailyQuest.QuestColor);
            titleParameters.Parameters.Add(colorName);
        }

        this.Title.text = DailyQuest.ID;

        // Only the quest's single reward type can get a nonzero count, so at most one of these
        // four is above zero.
        int XPCount = DailyQuest.DailyRewardType == DailyRewardType.XP ? DailyQuest.rewardCount : 0;
        int SoftCount = DailyQuest.DailyRewardType == DailyRewardType.SOFT ? DailyQuest.rewardCount : 0;
        int HardCount = DailyQuest.DailyRewardType == DailyRewardType.HARD ? DailyQuest.rewardCount : 0;
        int CardCount = DailyQuest.DailyRewardType == DailyRewardType.CARD ? DailyQuest.rewardCount : 0;

        MineRewardObj.SetActive(false);
        GeyserObj.SetActive(false);
        Tank1Obj.SetActive(false);
        Tank2Obj.SetActive(false);
        Tank3Obj.SetActive(false);
        Soldier1Obj.SetActive(false);
        Soldier2Obj.SetActive(false);
        Soldier3Obj.SetActive(false);
        Turret3Obj.SetActive(false);
        Card.SetActive(false);

        FinishObj.SetActive(false);
        XSprite.SetActive(true);

        // The claim button exists only while the reward is ready to collect (Unlocked), and the
        // reward frame shows only while the quest is still Locked.
        RewardButton.gameObject.SetActive(DailyQuest.State == SuccesState.Unlocked);
        RewardButton.enabled = DailyQuest.State == SuccesState.Unlocked;
        RewardRect.SetActive(DailyQuest.State == SuccesState.Locked);

        // Collected quests take the finished look and skip the plain reward setup below.
        if (DailyQuest.State == SuccesState.Completed)
        {
            InitialiseCompleteState(HardCount, XPCount, SoftCount);
            m_initialised = true;
            return;
        }

        // The label holds a single space when no count is positive; otherwise it shows the one
        // positive count.
        this.RewardCountLabel.text = " ";
        if (XPCount > 0)
        {
            this.RewardCountLabel.text = XPCount.ToString();
        }
        if (SoftCount > 0)
        {
            this.RewardCountLabel.text = SoftCount.ToString();
        }
        if (HardCount > 0)
        {
            this.RewardCountLabel.text = HardCount.ToString();
        }
        if (CardCount > 0)
        {
            this.RewardCountLabel.text = CardCount.ToString();
        }

        this.XPRewardObj.SetActive(XPCount > 0);
        this.SCRewardObj.SetActive(SoftCount > 0);
        this.HCRewardObj.SetActive(HardCount > 0);
        this.Card.SetActive(CardCount > 0);

        m_initialised = true;
    }

    void InitialiseCompleteState(int HCCount, int xpCount, int SoftCount)
    {
        Color newRewardColor = new Color(0.81568628f, 0.81568628f, 0.81568628f, 0.45882353f);
        Color oldRewardColor = new Color(0.35294118f, 0.34509805f, 0.33725491f, 0.35294118f);
        FinishObj.SetActive(true);

        Color finishColor = GameTools.PlayerColor;
        finishColor.a = 0.5f;
        FinishObj.GetComponentInChildren<UILabel>().effectColor = finishColor;
        FinishObj.GetComponentInChildren<UILabel>().color = GameTools.PlayerColor;
        // Random.Range with ints excludes its maximum. The tilt is therefore -10 to 9 degrees, and
        // the offset from m_finishPosition is -20 to 19 horizontally and -10 to 19 vertically.
        FinishObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(-10, 10)));
        FinishObj.transform.localPosition = m_finishPosition + new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-10, 20), 0);

        // The count label, the X sprite and the XP text get the darker tone, while the XP outline
        // and the currency icons get the lighter one.
        RewardCountLabel.color = oldRewardColor;
        XSprite.GetComponentsInChildren<UIWidget>().ToList().ForEach(c => c.color = oldRewardColor);
        XPRewardObj.GetComponent<UILabel>().color = oldRewardColor;
        XPRewardObj.GetComponent<UILabel>().effectColor = newRewardColor;
        SCRewardObj.GetComponent<UIWidget>().color = newRewardColor;
        HCRewardObj.GetComponent<UIWidget>().color = newRewardColor;

        this.XPRewardObj.SetActive(xpCount > 0);
        this.SCRewardObj.SetActive(SoftCount > 0);
        this.HCRewardObj.SetActive(HCCount > 0);

        if (xpCount > 0)
        {
            this.RewardCountLabel.text = xpCount.ToString();
        }
        if (SoftCount > 0)
        {
            this.RewardCountLabel.text = SoftCount.ToString();
        }
        if (HCCount > 0)
        {
            this.RewardCountLabel.text = HCCount.ToString();
        }
    }

    public void Update()
    {
        if (!m_initialised)
        {
            return;
        }

        // Only a change into Unlocked touches the button here; other changes are just recorded.
        // Hiding the button on collection is done in GetReward.
        if (this.UIState != DailyQuest.State)
        {
            this.UIState = DailyQuest.State;
            if (this.UIState == SuccesState.Unlocked)
            {
                this.RewardButton.enabled = true;
                this.RewardButton.gameObject.SetActive(true);
            }
        }
        UpdateProgressBar();
    }

    public void UpdateProgressBar()
    {
        int tresholdValue = DailyQuest.TresholdValue;
        int currentValue = DailyQuest.GetCurrentValue();

        // Unlocked and Completed quests show a full bar and a blank label, whatever the counted
        // value.
        if (DailyQuest.State == SuccesState.Unlocked || DailyQuest.State == SuccesState.Completed)
        {
            ProgressLabel.text = " ";
            ProgressBar.value = 1.0f;
            return;
        }

        // A zero threshold shows "0/1" and an empty bar instead of dividing by zero. Otherwise 2
        // of 5, for example, gives "2/5" and 0.4, and progress past the threshold assigns a value
        // above 1.
        ProgressLabel.text = tresholdValue == 0 ? "0/1" : currentValue.ToString() + "/" + tresholdValue;

        if (tresholdValue == 0)
        {
            ProgressBar.value = 0;
        }
        else
        {
            ProgressBar.value = (float)currentValue / (float)tresholdValue;
        }

    }

    /// <summary>
    /// The button is hidden before OnCollectReward sets Completed. Update then sees the new state,
    /// but since it is not Unlocked it never shows the button again.
    /// </summary>
    public void GetReward()
    {
        this.RewardButton.enabled = false;
        this.RewardButton.gameObject.SetActive(false);
        DailyQuest.OnCollectReward();
        StartCoroutine(SuccessAnimation());
    }

    /// <summary>
    /// Initialise runs again with the quest now Completed, which switches the card to its finished
    /// look; 0.2 s later the whole card gets a scale bump.
    /// </summary>
    public IEnumerator SuccessAnimation()
    {
        FinishObj.SetActive(true);

        Initialise();

        yield return new WaitForSeconds(0.2f);

        GenericTool.TweenScaleBumpIn(gameObject, Vector3.one);
    }
}
