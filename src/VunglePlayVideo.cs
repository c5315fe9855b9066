/*
 * Grants a random soft-currency reward when a Vungle video ad is watched almost to the end, then
 * animates the shop's currency labels up to the new totals. ClickEvent disables the collider and
 * starts PlayAd. When Vungle reports the view, CheckEndVungle waits two frames and then either
 * pays out through AdFinished or just restores the button through EndVungle. If no ad is ready,
 * EndVungle hides the Vungle shop category and polls until one is available. Start and OnDestroy
 * add and remove the same handlers on Vungle's static events.
 */
using UnityEngine;
using System.Collections;

public class VunglePlayVideo : MonoBehaviour 
{
    /// <summary>
    /// x is the lower and y the upper bound of the reward passed to Random.Range; the float result
    /// is truncated to an int in AdFinished.
    /// </summary>
    public Vector2 MoneyAmoung;
	
	public int RandPrismValue;
	
	public UILabel SoftCurrencyLabel;
    
    public UILabel HardCurrencyLabel;

    public ShopRootUI ShopRoot;

    public ShopCategoryButton VungleButton;

	/// <summary>
	/// Cleared by ClickEvent and set by AdFinished, so one ad view pays at most once.
	/// </summary>
	private bool m_rewardWon;

	private void Start()
	{
		// These events are static, so every handler added here is removed in OnDestroy to keep a
		// destroyed object from receiving callbacks.
		Vungle.onAdEndedEvent += VungleNone;
		Vungle.onAdViewedEvent += Vungle_onAdViewedEvent;
        Vungle.onAdStartedEvent += onAdStartedEvent;
        Vungle.onLogEvent += onVungleLog;
	}

	private void OnDestroy()
	{
		Vungle.onAdEndedEvent -= VungleNone;
		Vungle.onAdViewedEvent -= Vungle_onAdViewedEvent;
        Vungle.onAdStartedEvent -= onAdStartedEvent;
        Vungle.onLogEvent -= onVungleLog;
	}

    private void onVungleLog(string log)
    {

    }
	
	private void VungleNone()
	{
	}
	
	private void Vungle_onAdViewedEvent(double watched, double length)
	{
        // watched / length is the share of the ad that was watched. For example, 29.8 s of a 30 s
        // ad gives 0.993, which counts as finished.
        NetworkWrapper.Instance.StartCoroutine(CheckEndVungle(watched / length));
    }

    /// <summary>
    /// Runs on NetworkWrapper.Instance, so its lifetime follows that object rather than this
    /// component.
    /// </summary>
    IEnumerator CheckEndVungle(double percentViewed)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // Strictly above 0.99, so a view ratio of exactly 0.99 does not pay.
        if (percentViewed > 0.99)
        {
            AdFinished();
        }
        else
        {
            EndVungle();
        }
    }

    IEnumerator PlayAd()
    {
        if (!Vungle.isAdvertAvailable())
        {
            UnityEngine.Logger.LogError("Vungle not available", LogLevel.Error, "NONE");
            EndVungle();
            yield break;
        }

        Analytics.Instance.WatchAdVIdeo();
        Vungle.playAd();
        yield return new WaitForSeconds(.3f);
    }
	
	public void onAdUnavailable(string reason)
	{
		UnityEngine.Logger.LogError("Vungle add not available: " + reason, LogLevel.Error, "NONE");
	}
	
	public void ClickEvent()
	{
		m_rewardWon = false;
        // Blocks further clicks while an ad is requested; onAdStartedEvent and EndVungle turn it
        // back on.
        collider.enabled = false;
        StartCoroutine(PlayAd());
    }
	
	void AdFinished()
	{
		if(m_rewardWon)
			return;
		
		m_rewardWon = true;
		
		// For example, bounds (10, 20) give values from 10 to 19, and 20 only when Range returns
		// exactly 20.
		int amountToEarn = (int)UnityEngine.Random.Range(MoneyAmoung.x,MoneyAmoung.y);
		LevelCreation.Instance.ModifyPlayerMoney(amountToEarn,true,true);
		MenuDisableOtherTask.PieceDrop += amountToEarn;
		
		ModifyLabels();
		
		EndVungle();
    }

    void EndVungle()
    {
        collider.enabled = true;
        if (!Vungle.isAdvertAvailable())
        {
            VungleButton.EnableCategory(false);
            StartCoroutine(CheckVungleAvailability());
        }
    }

    IEnumerator CheckVungleAvailability()
    {
        while (true)
        {
            if (Vungle.isAdvertAvailable())
            {
                VungleButton.EnableCategory(true);
                yield break;
            }

            // Checks once per second until an ad is available.
            yield return new WaitForSeconds(1.0f);
        }
    }

    void onAdStartedEvent()
    {
        collider.enabled = true;
    }

    public void ModifyLabels()
    {
        // The gain is the stored total minus the number currently shown; int.Parse throws if the
        // label does not hold an integer.
        int gain = GameTools.Player.Money - int.Parse(SoftCurrencyLabel.text);
        ShopRoot.StartCoroutine(PlayFeedback(SoftCurrencyLabel, "Weak", gain, GameTools.Player.Money));

        gain = GameTools.Player.HardCurrency - int.Parse(HardCurrencyLabel.text);
        ShopRoot.StartCoroutine(PlayFeedback(HardCurrencyLabel, "Strong", gain, GameTools.Player.HardCurrency));
    }

    IEnumerator PlayFeedback(UILabel label, string moneyType, int gain, int finalCount)
    {
        yield return new WaitForSeconds(.5f);
        yield return new WaitForEndOfFrame();

        // A zero or negative gain leaves the label at its old text.
        if (gain > 0)
        {
            int times = 10;
            float delay = 1.0f / times;
            Transform light = label.transform.parent.Find(moneyType + "Light");
            light.gameObject.SetActive(true);
            TweenScale scale = light.GetComponent<TweenScale>();
            if (moneyType == "Weak")
            {
                AudioController.Play("Gui_Shop_Account_Increment_Lp");
            }
            else
            {
                AudioController.Play("Gui_Shop_Account_Prisms_Lp");
            }

            // Counts from the old shown value plus one up to finalCount, one step every 0.1 s. For
            // a label at 150 with a total of 180, it shows 151 through 180 in 30 steps over about
            // 3 s.
            for (int i = finalCount - gain + 1; i < finalCount + 1; i++)
            {
                scale.enabled = true;
                scale.Reset();
                scale.Play(true);
                label.text = i.ToString();
                GenericTool.TweenBumpBounce(label.transform.parent.Find(moneyType + "Title").gameObject, delay, 1.0f, 0.9f, true);
                yield return new WaitForSeconds(delay);
                scale.enabled = false;
            }
            if (moneyType == "Weak")
            {
                AudioController.Stop("Gui_Shop_Account_Increment_Lp");
            }
            else
            {
                AudioController.Stop("Gui_Shop_Account_Prisms_Lp");
            }

            light.gameObject.SetActive(false);
            label.transform.parent.Find(moneyType + "Title").localScale = Vector3.one;
        }
    }
}
