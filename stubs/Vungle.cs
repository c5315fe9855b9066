// Stand-in for the Vungle ad network's plug-in, which is not rebuilt: no ad is available unless
// the host makes one available, and the host plays the player's watch with Watch.
using System;

public static class Vungle
{
    public static event Action onAdStartedEvent;
    public static event Action<double, double> onAdViewedEvent;
    public static event Action onAdEndedEvent;
    public static event Action<string> onLogEvent;

    // Set by the host.
    public static bool AdAvailable;

    // The ads the game played, for the host to read.
    public static int AdsPlayed { get; private set; }

    public static bool isAdvertAvailable()
    {
        return AdAvailable;
    }

    public static void playAd()
    {
        AdsPlayed++;
        if (onAdStartedEvent != null)
        {
            onAdStartedEvent();
        }
    }

    // The player watched that many seconds of an ad that long.
    public static void Watch(double watched, double length)
    {
        if (onAdViewedEvent != null)
        {
            onAdViewedEvent(watched, length);
        }
        if (onAdEndedEvent != null)
        {
            onAdEndedEvent();
        }
    }

    // Back to no ad, nothing played and no listener, as when the plug-in starts.
    public static void Reset()
    {
        onAdStartedEvent = null;
        onAdViewedEvent = null;
        onAdEndedEvent = null;
        onLogEvent = null;
        AdAvailable = false;
        AdsPlayed = 0;
    }
}
