using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit of the battle, the logic behind a UnitMonoBehaviour's object. SoldiersManager makes it
/// with its squad, gives it its team information and initializes it on its first tick, then
/// updates it each frame. Hit lowers its life; the last hit kills it.
/// </summary>
public abstract class Unit
{
    protected TeamInformation m_teamInformation;

    // What the unit's weapons shoot at.
    protected ShootHandler m_currentShootHandler = new ShootHandler();

    public abstract float Spacing { get; }

    public abstract float Radius { get; }

    public abstract bool HasDestination { get; }

    public TeamInformation TeamInformation
    {
        get { return m_teamInformation; }
    }

    public GameObject GameObject { get; internal set; }

    public Squad Squad { get; internal set; }

    public Vector3 Position { get; protected set; }

    public Vector3 Destination { get; protected set; }

    public Unit Target { get; set; }

    public List<UnitAnimation> Animations { get; protected set; }

    public int Life { get; internal set; }

    public bool IsDead
    {
        get { return Life <= 0; }
    }

    public bool IsLeader { get; internal set; }

    // The height of the cylinder that takes the unit's hits.
    public float CylinderSize { get; protected set; }

    // How far the unit shoots.
    public float ShootParameter { get; internal set; }

    public float TimeNextTargetCheck { get; protected set; }

    // The name of the place the unit defends.
    public string AreaToDefend { get; set; }

    internal bool Initialized { get; set; }

    protected Unit()
    {
        Animations = new List<UnitAnimation>();
    }

    public virtual void Initialize()
    {
    }

    public abstract void Stop();

    public virtual void SetTeamInformation(TeamInformation teamInfos)
    {
        m_teamInformation = teamInfos;
    }

    public virtual string GetCurrentState()
    {
        return "";
    }

    // Returns whether the unit moved.
    public abstract bool UpdateInternal(bool stopMove);

    public virtual bool SetDestination(ref Vector3 destination)
    {
        Destination = destination;
        return true;
    }

    public virtual void FindTarget(List<Squad> squadsInRange)
    {
    }

    public abstract void Shoot();

    protected abstract void InternalKill();

    protected abstract void InternalHit();

    public virtual void InitializePosition(Vector3 position)
    {
        GameObject.transform.position = position;
        Position = position;
    }

    /// <summary>
    /// Takes the damage: the unit is hit, or killed when its life runs out. A dead unit takes no
    /// more hits.
    /// </summary>
    public void Hit(int damage)
    {
        if (IsDead)
        {
            return;
        }
        Life -= damage;
        if (IsDead)
        {
            InternalKill();
        }
        else
        {
            InternalHit();
        }
    }

    // Plays the unit's animations; the finished ones are removed.
    protected void UpdateAnimations()
    {
        Animations.RemoveAll(animation => animation.Update(this));
    }

    protected UnitAnimation GetAnimation<T>() where T : UnitAnimation
    {
        return Animations.Find(animation => animation is T);
    }

    protected void OnKillArmoredUnit()
    {
        SoldiersManager.Instance.ArmoredUnitsKilled++;
    }

    // The vehicle's flash colour goes back to none.
    protected void ResetColorVehicle()
    {
        foreach (MeshRenderer renderer in GameObject.GetComponentsInChildren<MeshRenderer>())
        {
            renderer.material.SetColor("_AddColor", Color.black);
        }
    }
}
