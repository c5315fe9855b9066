/// <summary>
/// The game's settings.
/// </summary>
public static class GlobalsVariables
{
    public static bool DailyQuestEnable = true;
    // How much further away (percent) and how much more often (percent) bunkers spawn raiders.
    public static float BunkerSpawnDistance;
    public static float BunkerSpawnRate;
}
