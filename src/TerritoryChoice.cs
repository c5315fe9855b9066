using System.Collections.Generic;

/// <summary>
/// The difficulties an area offers, easiest first.
/// </summary>
public class TerritoryChoice
{
    public List<TerritoryInfos> Territories = new List<TerritoryInfos>();
}
