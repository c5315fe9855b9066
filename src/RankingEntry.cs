using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One player's row of a ranking, as the ranking lists it.
/// </summary>
public class RankingEntry
{
    public int Rank;
    public int OlderRank;
    // The player's JSON when the ranking has it; it gives the player's colour.
    public JSONNode JsonNode;
    public string Name;
    public int Elo;
    public int TitleID;
    public List<int> MedalsID;
    // The name shows in gold.
    public bool colorName;
}
