/*
 * Checks both rate-prompt paths and the answer each one records under RateUtils.ResultKey. The
 * Android path instantiates the GenericPopup prefab from Resources and fills its two labels. It
 * wires its three buttons, records the clicked one and opens a store link only for Yes. The iOS
 * path is driven by finding its dialog object by name and calling Answer directly. Each test
 * starts from Engine.Reset before building anything.
 */
using UnityEngine;
using Xunit;

public class RatePopupTests
{
    // The popup prefab as the scene's UI holds it: two labels and three buttons.
    private static void AddPopupPrefab()
    {
        GameObject prefab = new GameObject("GenericPopup");
        GenericPopup popup = prefab.AddComponent<GenericPopup>();
        popup.Title = Scene.Add<UILabel>(prefab, "Title");
        popup.Text = Scene.Add<UILabel>(prefab, "Text");
        popup.YesButton = Scene.Child(prefab, "Yes");
        popup.NoButton = Scene.Child(prefab, "No");
        popup.LaterButton = Scene.Child(prefab, "Later");
        // Registering under "GenericPopup" is what the shown copy is instantiated from; that copy
        // is then found by Unity's "(Clone)" suffix.
        Resources.Add("GenericPopup", prefab);
    }

    [Theory]
    [InlineData("Yes", "rated")]
    [InlineData("No", "declined")]
    [InlineData("Later", "remind")]
    public void AndroidRatePopupShowsTheQuestionAndRecordsTheClickedAnswer(string button, string result)
    {
        Engine.Reset();
        AddPopupPrefab();

        AndroidRatePopup.ShowRatePopup();
        // One second of frames lets the popup appear before it is searched for by name.
        Engine.Run(1f);

        GameObject shown = GameObject.Find("GenericPopup(Clone)");
        Assert.Equal("We need you !", shown.transform.Find("Title").GetComponent<UILabel>().text);
        Assert.Equal("If you like this game, don't forget to rate it", shown.transform.Find("Text").GetComponent<UILabel>().text);
        // The prefab adds no listeners, so these three, one per button, come from the popup code.
        Assert.Equal(3, shown.GetComponentsInChildren<UIEventListener>().Length);

        // The click is sent as a message, as the UI would. The following step lets the popup close
        // and store the answer.
        shown.transform.Find(button).gameObject.SendMessage("OnClick");
        Engine.Step(1f / 30);

        Assert.Equal(result, PlayerPrefs.GetString(RateUtils.ResultKey));
        Assert.Null(GameObject.Find("GenericPopup(Clone)"));
        // Only the Yes case opens a link, and it must be a market details link; No and Later open
        // nothing.
        Assert.Equal(button == "Yes" ? 1 : 0, Application.OpenedURLs.Count);
        Assert.All(Application.OpenedURLs, url => Assert.StartsWith("market://details?id=", url));
    }

    [Theory]
    [InlineData(IOSDialogResult.RATED, "rated")]
    [InlineData(IOSDialogResult.REMIND, "remind")]
    [InlineData(IOSDialogResult.DECLINED, "declined")]
    public void IOSRatePopupRoutesTheDialogsAnswer(IOSDialogResult answer, string result)
    {
        Engine.Reset();

        IOSRatePopup.ShowRatePopup();
        // No prefab is needed here, since the iOS dialog is found by name and answered directly.
        GameObject.Find("IOSRateUsPopUp").GetComponent<IOSRateUsPopUp>().Answer(answer);

        Assert.Equal(result, PlayerPrefs.GetString(RateUtils.ResultKey));
    }
}
