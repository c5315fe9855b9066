using System;
using System.Collections.Generic;
using System.Globalization;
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

    /// <summary>
    /// Loads the logged-in player from the server into Player, with its daily quests (missions,
    /// saved progress and the date of the last finished quest), then calls onLoaded.
    /// </summary>
    public static void LoadPlayer(Action<HttpServiceJSONCall.ConnectionState> onLoaded)
    {
        NetworkWrapper.Instance.GetPlayer(GetPlayerPseudo(), delegate(HttpServiceJSONCall.ConnectionState state, SimpleJSON.JSONNode node)
        {
            if (state.Status == HttpServiceJSONCall.ConnectionStateStatus.Success)
            {
                Player = new NetworkPlayer(node);
                Player.DailyQuestManager = new DailyQuestManager();
                Player.DailyQuestManager.Create(node["missions"], Player.ColorID, node["daily_quests"]);
                Player.DailyQuestManager.SetLastQuestSucces(node["last_quest_succes"].ToString());
                Player.DailyQuestManager.VerifyDailyQuestSucces();
            }
            if (onLoaded != null)
            {
                onLoaded(state);
            }
        });
    }

    /// <summary>
    /// The digits of the value in that base, lowest first, each as whether it is not 0. Example: 5
    /// in base 2 gives true, false, true.
    /// </summary>
    public static List<bool> GetListFromConcatID(int value, int numberBase)
    {
        List<bool> digits = new List<bool>();
        for (; value > 0; value /= numberBase)
        {
            digits.Add(value % numberBase != 0);
        }
        return digits;
    }

    /// <summary>
    /// A server date, "yyyy-MM-dd HH:mm:ss", also in its JSON form with quotes.
    /// </summary>
    public static DateTime ParseDate(string date)
    {
        return DateTime.ParseExact(date.Trim('"'), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    // The local player attacks a player of the same name, ignoring case, as logins are compared.
    public static bool IsVSMe()
    {
        return Player != null && LevelAttack.PlayerToAttack != null && string.Equals(Player.Name, LevelAttack.PlayerToAttack.Name, StringComparison.OrdinalIgnoreCase);
    }

    // The local player attacks a player of exactly the same name.
    public static bool IsExactlyVSMe()
    {
        return Player != null && LevelAttack.PlayerToAttack != null && Player.Name == LevelAttack.PlayerToAttack.Name;
    }
}
