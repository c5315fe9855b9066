/// <summary>
/// One difficulty of an area: its map (a prefab under Territories/) and what it costs to own.
/// </summary>
public class TerritoryInfos
{
    public string MapName;
    public int Difficulty;
    public int MoneyCost;
    public int StrongMoneyCost;
}
