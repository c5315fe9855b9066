using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The areas' difficulties, read from the "TerritoryInfos" resource: one line per difficulty with
/// the area id, the difficulty, the map name, the money cost and the strong money cost.
/// </summary>
public class TerritoriesManager
{
    private static TerritoriesManager s_instance;

    private readonly Dictionary<int, TerritoryChoice> m_choices = new Dictionary<int, TerritoryChoice>();

    private TerritoriesManager()
    {
        foreach (string line in ((TextAsset)Resources.Load("TerritoryInfos")).text.Split('\n'))
        {
            string[] fields = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length != 5 || fields[0].StartsWith("#"))
            {
                continue;
            }
            TerritoryInfos infos = new TerritoryInfos();
            infos.Difficulty = int.Parse(fields[1]);
            infos.MapName = fields[2];
            infos.MoneyCost = int.Parse(fields[3]);
            infos.StrongMoneyCost = int.Parse(fields[4]);
            int areaId = int.Parse(fields[0]);
            if (!m_choices.ContainsKey(areaId))
            {
                m_choices[areaId] = new TerritoryChoice();
            }
            m_choices[areaId].Territories.Add(infos);
        }
    }

    public static TerritoriesManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new TerritoriesManager();
            }
            return s_instance;
        }
    }

    // The wild areas on the map, which the player can take.
    public List<WildArea> GetAreasAvailable()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(WildArea)).Cast<WildArea>().ToList();
    }

    public TerritoryChoice GetTerritoryChoice(int areaId)
    {
        return m_choices[areaId];
    }

    public TerritoryInfos GetTerritoryInfos(int areaId, int difficulty)
    {
        return m_choices[areaId].Territories.Find(infos => infos.Difficulty == difficulty);
    }
}
