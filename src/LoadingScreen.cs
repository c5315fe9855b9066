using UnityEngine;

/// <summary>
/// Loads a level behind the loading screen.
/// </summary>
public static class LoadingScreen
{
    public static void LoadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
    }
}
