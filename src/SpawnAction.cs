using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Spawns an enemy squad in a formation: a resource with one line per unit, its prefab and its x
/// and z offsets from the position. The squad spawns on the first Update after the delay.
/// </summary>
public class SpawnAction
{
    // The squad the last spawn made.
    public static Squad LastCreatedSquad;

    // The behaviour the spawned squad follows, by name.
    public string Script = "";

    private readonly float m_time;
    private readonly Vector3 m_position;
    private readonly string m_formationName;
    private readonly int m_macroTileIndex;
    private readonly Transform m_parent;
    private bool m_spawned;

    public SpawnAction(float delay, Vector3 position, string formationName, int macroTileIndex, Transform parent)
    {
        m_time = Time.time + delay;
        m_position = position;
        m_formationName = formationName;
        m_macroTileIndex = macroTileIndex;
        m_parent = parent;
    }

    public void Update()
    {
        if (m_spawned || Time.time < m_time)
        {
            return;
        }
        m_spawned = true;
        Squad squad = null;
        foreach (string line in ((TextAsset)Resources.Load(m_formationName)).text.Split('\n'))
        {
            string[] fields = line.Split(new[] { ' ', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length != 3)
            {
                continue;
            }
            Vector3 position = m_position + new Vector3(float.Parse(fields[1], CultureInfo.InvariantCulture), 0f, float.Parse(fields[2], CultureInfo.InvariantCulture));
            if (squad == null)
            {
                squad = SoldiersManager.Instance.CreateASquadOf(Resources.Load(fields[0]), 100, position, m_parent, m_macroTileIndex, true, Script, true, false, false, true);
            }
            else
            {
                SoldiersManager.Instance.AddUnit(squad, (GameObject)UnityEngine.Object.Instantiate(Resources.Load(fields[0]), position, Quaternion.identity), 100, m_parent);
            }
        }
        LastCreatedSquad = squad;
    }
}
