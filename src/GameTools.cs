using System;
using UnityEngine;

/// <summary>
/// The game's shared state and helpers.
/// </summary>
public static class GameTools
{
    // The version of this build of the game.
    public const string GameVersion = "1.0";

    // The colour of the attacked player's units.
    public static Color EnemyColor;

    // The local player, once loaded from the server.
    public static NetworkPlayer Player;

    // The local player's colour, as saved on the device.
    public static Color PlayerColor
    {
        get { return PlayerPrefsX.GetColor("PlayerColor"); }
    }

    // The name the local player logged in with.
    public static string GetPlayerPseudo()
    {
        return PlayerPrefs.GetString("Login");
    }

    /// <summary>
    /// Whether the version (as "major.minor[.build]") is newer than this build's.
    /// </summary>
    public static bool IsSuperiorVersion(string version)
    {
        Version parsed;
        return Version.TryParse(version, out parsed) && parsed > Version.Parse(GameVersion);
    }
}
