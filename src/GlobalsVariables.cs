/// <summary>
/// The game's settings.
/// </summary>
public static class GlobalsVariables
{
    public static bool DailyQuestEnable = true;
}
