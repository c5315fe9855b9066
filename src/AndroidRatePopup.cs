/*
 * Shows a rate-the-game prompt with three answers and passes each answer to its matching RateUtils
 * result handler. The popup coroutine is started on NetworkWrapper's instance.
 */
using System;
using UnityEngine;

public class AndroidRatePopup : MonoBehaviour {

    /// <summary>
    /// Rating opens the game's store listing first and then records the rated result.
    /// </summary>
    private static Action _onRatedAction = delegate
    {
        Application.OpenURL("market://details?id=com.pelnerix.tactilwar");       
        RateUtils.OnRatedResult();
    };

    private static Action _onRemindAction = delegate
    {
        RateUtils.OnRemindResult();
    };

    private static Action _onDeclinedAction = delegate
    {
        RateUtils.OnDeclineResult();
    };

	public static void ShowRatePopup() {
        // The handlers are passed in the order rated, declined, remind. NetworkWrapper.Instance
        // must exist before this is called.
        NetworkWrapper.Instance.StartCoroutine(GenericPopup.CreatePopup("We need you !", "If you like this game, don't forget to rate it", GenericPopup.PopupType.YesNoLater, _onRatedAction, _onDeclinedAction, _onRemindAction, 1f, null, null));
    }

}
