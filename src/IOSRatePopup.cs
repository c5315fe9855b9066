/*
 * Shows the iOS rate-us dialog and forwards a rated, remind or declined result to the matching
 * RateUtils handler; any other result is ignored.
 */
using UnityEngine;

public class IOSRatePopup  {


    static public void ShowRatePopup(){

        IOSRateUsPopUp popup = IOSRateUsPopUp.Create();
    
        popup.OnComplete += OnRatePopUpClose;
    }

    static private void OnRatePopUpClose(IOSDialogResult result){
        switch (result){
            case IOSDialogResult.RATED:
                RateUtils.OnRatedResult();
                break;

            case IOSDialogResult.REMIND:
                RateUtils.OnRemindResult();
                break;

            case IOSDialogResult.DECLINED:
                RateUtils.OnDeclineResult();
                break;
        }
    }
}
