using UnityEngine;

/// <summary>
/// Records the player's answer to the rate popup, so it is kept between sessions.
/// </summary>
public static class RateUtils
{
    public const string ResultKey = "RatePopupResult";

    public static void OnRatedResult()
    {
        PlayerPrefs.SetString(ResultKey, "rated");
    }

    public static void OnRemindResult()
    {
        PlayerPrefs.SetString(ResultKey, "remind");
    }

    public static void OnDeclineResult()
    {
        PlayerPrefs.SetString(ResultKey, "declined");
    }
}
