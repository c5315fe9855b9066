using System.Collections.Generic;
using Gameplay_Common;
using UnityEngine;

/// <summary>
/// The battle's squads: it makes them and ticks them each frame. Team 0 is the player's, team 1
/// the enemy's.
/// </summary>
public class SoldiersManager : MonoBehaviour
{
    // The navmesh areas the units walk on: all of them.
    public static int NavmeshPassableMask = -1;

    private static SoldiersManager s_instance;

    public TeamInformation[] Teams = { new TeamInformation(), new TeamInformation() };
    public int ArmoredUnitsKilled;

    private readonly List<Squad> m_squads = new List<Squad>();

    public static SoldiersManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("SoldiersManager").AddComponent<SoldiersManager>();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// A squad of one unit made from the object: a copy of it at the position when instantiate is
    /// set, else the object itself. The unit starts with lifePercent of its initial life, placed
    /// where its object stands.
    /// </summary>
    public Squad CreateASquadOf(Object unit, int lifePercent, Vector3 position, Transform parent, int macroTileIndex, bool enemy, string script, bool leader, bool dontActiveDestroyHistory, bool isStatic, bool instantiate)
    {
        Squad squad = new Squad(enemy ? 1 : 0);
        squad.MacroItemInformations.MacroTileIndex = macroTileIndex;
        squad.Script = script;
        squad.DontActiveDestroyHistory = dontActiveDestroyHistory;
        squad.IsStatic = isStatic;
        squad.SquadCollider = new GameObject("SquadCollider").AddComponent<Collider>();
        AddUnit(squad, instantiate ? (GameObject)Instantiate(unit, position, Quaternion.identity) : (GameObject)unit, lifePercent, parent);
        squad.FirstUnit.IsLeader = leader;
        m_squads.Add(squad);
        return squad;
    }

    internal void AddUnit(Squad squad, GameObject go, int lifePercent, Transform parent)
    {
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        UnitMonoBehaviour behaviour = go.GetComponent<UnitMonoBehaviour>();
        Unit unit = behaviour.Unit;
        unit.Squad = squad;
        unit.Life = behaviour.InitialLife * lifePercent / 100;
        unit.InitializePosition(go.transform.position);
        squad.Units.Add(unit);
    }

    public List<Squad> GetSquads(int team)
    {
        return m_squads.FindAll(squad => squad.Team == team && squad.Units.Count > 0);
    }

    // Each unit gets its team information and is initialized on its first tick, then updated.
    void Update()
    {
        foreach (Squad squad in m_squads.ToArray())
        {
            foreach (Unit unit in squad.Units.ToArray())
            {
                if (!unit.Initialized)
                {
                    unit.Initialized = true;
                    unit.SetTeamInformation(Teams[squad.Team]);
                    unit.Initialize();
                }
                unit.UpdateInternal(squad.IsStatic);
            }
            squad.UpdateAI();
        }
    }
}
