/// <summary>
/// The rewards won but not yet added to the player, added when the score is counted.
/// </summary>
public static class ScoringLevel
{
    public static int XPToAdd;
    public static int MedalToAdd;
    public static int PrismToAdd;
}
