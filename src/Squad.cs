using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Units that fight together, on one team; team 0 is the player's.
/// </summary>
public class Squad
{
    public readonly int Team;
    public List<Unit> Units = new List<Unit>();
    // The squad's units do not shoot by themselves (an AI fires them).
    public bool DisableShoot;
    // What the squad is clicked and hit through.
    public Collider SquadCollider;
    // The tile of the macro map the squad came from.
    public MacroItemInformationUnit MacroItemInformations = new MacroItemInformationUnit();
    // The squad's destruction is not recorded in the raid's history.
    public bool DontActiveDestroyHistory;
    // The behaviour the squad follows, by name ("" for none).
    public string Script = "";
    // The squad's units do not move.
    public bool IsStatic;
    public Vector3 CenterOfMass;

    private readonly List<CanonAI> m_ais = new List<CanonAI>();

    public Squad(int team)
    {
        Team = team;
    }

    public Unit FirstUnit
    {
        get { return Units.Count > 0 ? Units[0] : null; }
    }

    public void ComputeCenterOfMass()
    {
        Vector3 sum = Vector3.zero;
        foreach (Unit unit in Units)
        {
            sum += unit.Position;
        }
        CenterOfMass = Units.Count > 0 ? sum / Units.Count : sum;
    }

    public void Remove(Unit unit)
    {
        Units.Remove(unit);
    }

    /// <summary>
    /// Adds the AI of that name, which runs every period seconds: "CanonAI" followed by the
    /// canon's level.
    /// </summary>
    public void AddAI(string name, float period)
    {
        if (name.StartsWith("CanonAI"))
        {
            m_ais.Add(new CanonAI(this, period));
        }
        else
        {
            Debug.LogError("Unknown AI " + name);
        }
    }

    internal void UpdateAI()
    {
        foreach (CanonAI ai in m_ais)
        {
            ai.Update();
        }
    }
}
