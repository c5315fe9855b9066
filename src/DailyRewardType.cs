/// <summary>
/// What a daily quest gives: experience, soft currency (medals), hard currency (prisms) or a card.
/// </summary>
public enum DailyRewardType
{
    XP,
    SOFT,
    HARD,
    CARD
}
