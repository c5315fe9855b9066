/*
 * Checks the listener on the iPhone platform, where its first frame asks iCloud to initialise.
 * Only values delivered after a successful init answer are cached and copied into player prefs.
 * Those values are trimmed of white space, and empty ones are not copied.
 */
using UnityEngine;
using Xunit;

public class IOSNativeListenerTests
{
    private static IOSNativeListener StartListener()
    {
        Engine.Reset();
        Application.platform = RuntimePlatform.IPhonePlayer;
        IOSNativeListener listener = new GameObject("IOSNativeListener").AddComponent<IOSNativeListener>();
        Engine.Step(1f / 30);
        return listener;
    }

    [Fact]
    public void AfterASuccessfulInitCloudValuesAreCachedAndCopiedIntoPlayerPrefs()
    {
        IOSNativeListener listener = StartListener();
        iCloudManager cloud = iCloudManager.instance;
        Assert.True(cloud.InitRequested);
        // Delivered before the init answer, this value is dropped and never reaches player prefs.
        cloud.Deliver("Early", "dropped");
        Assert.False(listener.ReadCloudDatas());

        cloud.AnswerInit(true);
        cloud.Deliver("Login", " Bob ");
        // A later value for the same key replaces the earlier one, with its spaces and newline
        // trimmed.
        cloud.Deliver("Login", " Alice\n");
        // An empty value is not written, so the Hash pref keeps its default.
        cloud.Deliver("Hash", "");

        Assert.True(cloud.isintialised);
        Assert.True(listener.ReadCloudDatas());
        Assert.Equal("Alice", PlayerPrefs.GetString("Login"));
        Assert.Equal("none", PlayerPrefs.GetString("Hash", "none"));
        Assert.Equal("none", PlayerPrefs.GetString("Early", "none"));
    }

    [Fact]
    public void AFailedInitCachesNothing()
    {
        IOSNativeListener listener = StartListener();

        iCloudManager.instance.AnswerInit(false);
        iCloudManager.instance.Deliver("Login", "Bob");

        Assert.False(iCloudManager.instance.isintialised);
        Assert.False(listener.ReadCloudDatas());
    }
}
