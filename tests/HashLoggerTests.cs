/*
 * Drives the login component through frames. A name found in the logger's list, or the given login
 * and hash when the list is skipped, is stored in player prefs. The camera then fades out over
 * about a second, the creation map loads, and the logger object is gone.
 */
using UnityEngine;
using Xunit;

public class HashLoggerTests
{
    /// <summary>
    /// Every logger built here lists one entry, Bob with hash h1. Looking up "bob" and storing
    /// "Bob" shows that the match ignores letter case.
    /// </summary>
    private static HashLogger AddLogger(string login, string hash, bool dontLookInLoginInfos)
    {
        HashLogger logger = new GameObject("HashLogger").AddComponent<HashLogger>();
        logger.Login = login;
        logger.Hash = hash;
        logger.DontLookInLoginInfos = dontLookInLoginInfos;
        HashLogger.LoginInformations bob = new HashLogger.LoginInformations();
        bob.Name = "Bob";
        bob.Hash = "h1";
        logger.LoginInfos = new[] { bob };
        return logger;
    }

    [Fact]
    public void AListedNameLogsInFadesThenLoadsTheCreationMapAfterOneSecond()
    {
        Engine.Reset();
        AddLogger("bob", "", false);

        Engine.Run(0.5f);
        Assert.Equal("Bob", PlayerPrefs.GetString("Login"));
        Assert.Equal("h1", PlayerPrefs.GetString("Hash"));
        // Halfway through the fade the alpha is near 0.5, and no level has loaded yet.
        Assert.InRange(CameraFade.Alpha, 0.3f, 0.7f);
        Assert.Equal("", Application.loadedLevelName);

        Engine.Run(0.6f);

        Assert.Equal(1f, CameraFade.Alpha);
        Assert.Contains("Analytics: StartLoadingScreen StartToCreation", UnityEngine.Debug.Lines);
        Assert.Equal("CreationMap", Application.loadedLevelName);
        Assert.Null(GameObject.Find("HashLogger"));
    }

    [Fact]
    public void ASetHashWithDontLookInLoginInfosLogsInAsGiven()
    {
        Engine.Reset();
        AddLogger("bob", "h9", true);

        Engine.Run(1.1f);

        Assert.Equal("bob", PlayerPrefs.GetString("Login"));
        Assert.Equal("h9", PlayerPrefs.GetString("Hash"));
        Assert.Equal("CreationMap", Application.loadedLevelName);
    }

    [Fact]
    public void TheTutorialLevelOrAnUnknownNameLogsNobodyIn()
    {
        Engine.Reset();
        AddLogger("alice", "", false);
        Engine.Run(1.1f);
        // With the tutorial level loaded, even a logger with a hash and the list skipped stores
        // nothing and loads nothing.
        Application.LoadLevel("scene_tuto_micro");
        AddLogger("bob", "h9", true);
        Engine.Run(1.1f);

        // Alice is not in the list, so the first logger stored nothing either.
        Assert.Equal("", PlayerPrefs.GetString("Login"));
        Assert.Equal("scene_tuto_micro", Application.loadedLevelName);
    }
}
