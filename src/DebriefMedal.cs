/*
 * Medal pickup on a debrief screen: clicking any medal under an area makes every medal under that
 * area fly off 0.2 s apart. Their XP and medal counts are summed and granted once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebriefMedal : MonoBehaviour
{
    public AreaBehavior Area;
    public SpriteAnimable AnimationStart;
    public SpriteAnimable AnimationEnd;

    public int XpWon;
    public int MedalsWon;

    private bool Clicked;

    /// <summary>
    /// Prevent a button to be processed twice.
    /// </summary>
    private bool _processed;

    public void OnClick()
    {
        // The coroutine runs until its first yield before the Clicked flags below are set, so the
        // first click passes its check and later clicks stop. It is hosted on NetworkWrapper, so
        // it keeps running while medals destroy themselves in OnAnimEnd.
        NetworkWrapper.Instance.StartCoroutine(ProcessClick());

        foreach (var button in Area.transform.GetComponentsInChildren<DebriefMedal>())
        {
            button.Clicked = true;
        }
    }

    private IEnumerator ProcessClick()
    {
        if (Clicked)
        {
            yield break;
        }

        int totalXp = 0;
        int totalMedals = 0;

        // The child list is taken once at the start and includes this medal.
        foreach (var button in Area.transform.GetComponentsInChildren<DebriefMedal>())
        {
            button.Process();
            totalXp += button.XpWon;
            totalMedals += button.MedalsWon;
            AudioController.Play("Gui_Macro_Medal_Pickup");
            yield return new WaitForSeconds(0.2f);
        }

        // Nothing is granted when both totals are zero.
        if (totalMedals != 0 || totalXp != 0)
        {
            NetworkWrapper.Instance.StartCoroutine(LevelCreation.Instance.AddPlayerXPAndCheckLevelUp(totalXp));
            NetworkWrapper.Instance.StartCoroutine(LevelCreation.Instance.AddPlayerMoney(totalMedals));
        }
    }

    /// <summary>
    /// Called by the animation when it is over.
    /// </summary>
    public void OnAnimEnd()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Switch the animation to make the medal fly.
    /// </summary>
    public void Process()
    {
        // A medal switches its animation only once, even if processed again.
        if (_processed)
        {
            return;
        }

        AnimationStart.enabled = false;
        AnimationEnd.enabled = true;
        _processed = true;
    }
}
