/*
 * Drives a large boss unit that is assembled at runtime from separate leg, body and cannon prefabs
 * and handled as a one-unit squad. Create builds the object hierarchy and the squad.
 * InitializePosition must then run to fetch the BossGenericMonoBehavior, which InternalHit reads
 * for the initial life. SetDestination plans waypoints and sets the animation state to
 * PrepareMoving. FindTarget picks the nearest visible unit in range, and Shoot hands that target
 * to the current shoot handler and switches to Shooting. Once InternalKill sets the Death state,
 * SetDestination and Shoot do nothing.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Gameplay.AI;
using UnityEngine;

public class BossGeneric : Unit
{
	/// <summary>
	/// Animation phases reported by GetCurrentState; both Death and Dead block new moves and new
	/// shots.
	/// </summary>
	public enum AnimationState
	{
		None,
		PrepareMoving,
		Moving,
		Shooting,
		Death,
		Dead
	}

	private BossGenericMonoBehavior m_bossMonoBehavior;

	private NavMeshPathWrapper m_path;

	private BossGeneric.AnimationState m_animationState;

	/// <summary>
	/// Path corners after the first one, which are the points still to reach; null when there is no
	/// usable path or after Stop.
	/// </summary>
	private Vector3[] m_waypoints;

	private int m_currentWaypoint;

	private Shell.ShellPathInfos m_shellPathInfos;

	/// <summary>
	/// Set to Time.time whenever FindTarget ends with a target.
	/// </summary>
	public float m_dontMoveTimer;

	private bool m_isSlowing;

	private int m_damageIndex;

	/// <summary>
	/// Time before which FindTarget returns at once: 0.1 s after a normal search and 0.3 s after a
	/// blocked line of sight.
	/// </summary>
	private float m_timeNextTargetCheck;

	/// <summary>
	/// Reused by every FindTarget call to gather candidate units without allocating a new list each
	/// time.
	/// </summary>
	private readonly List<Unit> m_unitsToShoot = new List<Unit>();

	public override float Spacing
	{
		get
		{
			return 2f;
		}
	}

	public override float Radius
	{
		get
		{
			return 8f;
		}
	}

	public override bool HasDestination
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Instantiates the root at the spawn point and hangs the legs and body under it. The body is
	/// seated at the legs' PositionBody mount, and the long cannon and two close cannons are
	/// parented to the body at its mount points, so every part moves with the root. PositionCanons
	/// needs at least two entries. The root is then wrapped in a squad with shooting disabled, and
	/// the spawn point's name becomes the area the first unit defends.
	/// </summary>
	public static Squad Create(GameObject spawnPoint)
	{
		GameObject unit = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BossGeneric/BossGeneric"), spawnPoint.transform.position, Quaternion.identity);
		GameObject legs = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BossGeneric/Legs2"));
		GameObject body = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BossGeneric/Body2"));
		GameObject longCanon = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BossGeneric/LongCanon0"));
		GameObject closeCanon0 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BossGeneric/CloseCanon0"));
		GameObject closeCanon1 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BossGeneric/CloseCanon1"));
		BossLegsMonoBehavior legsBehavior = legs.GetComponent<BossLegsMonoBehavior>();
		BossBodyMonoBehavior bodyBehavior = body.GetComponent<BossBodyMonoBehavior>();
		body.transform.parent = unit.transform;
		legs.transform.parent = unit.transform;
		legs.transform.localPosition = Vector3.zero;
		body.transform.position = legsBehavior.PositionBody.position;
		longCanon.transform.parent = body.transform;
		longCanon.transform.position = bodyBehavior.PositionMainCanon.position;
		closeCanon0.transform.parent = body.transform;
		closeCanon0.transform.position = bodyBehavior.PositionCanons[0].position;
		closeCanon1.transform.parent = body.transform;
		closeCanon1.transform.position = bodyBehavior.PositionCanons[1].position;
		Squad squad = SoldiersManager.Instance.CreateASquadOf(unit, 100, spawnPoint.transform.position, null, 0, true, string.Empty, false, false, false, false);
		squad.DisableShoot = true;
		squad.FirstUnit.AreaToDefend = spawnPoint.name;
		return squad;
	}

	public override void Initialize()
	{
		base.Initialize();
		// The path wrapper is created only once, so repeated Initialize calls keep the existing
		// one.
		if (this.m_path == null)
		{
			this.m_path = new NavMeshPathWrapper();
		}
		this.Animations = new List<UnitAnimation>();
		// The squad's own collider object is destroyed for this unit.
		UnityEngine.Object.Destroy(base.Squad.SquadCollider.gameObject);
	}

	public override void Stop()
	{
		this.m_waypoints = null;
	}

	public override void SetTeamInformation(TeamInformation teamInfos)
	{
		this.m_teamInformation = new TeamInformation(teamInfos);
	}

	/// <summary>
	/// Returns the enum name, for example "Shooting".
	/// </summary>
	public override string GetCurrentState()
	{
		return this.m_animationState.ToString();
	}

	public override bool UpdateInternal(bool stopMove)
	{
		this.UpdateAnimations();
		return false;
	}

	private void UpdateMovingAnimation()
	{
	}

	private void UpdatePrepareMoving()
	{
	}

	/// <summary>
	/// A dead or dying boss refuses new destinations. Otherwise the path is planned, its first
	/// corner (the current position) is dropped, and the ref destination is snapped to the last
	/// remaining corner. Example: corners [P, A, B] give waypoints [A, B] and destination B. Fewer
	/// than two corners counts as failure. The state becomes PrepareMoving even when no path was
	/// found.
	/// </summary>
	public override bool SetDestination(ref Vector3 destination)
	{
		if (this.m_animationState == BossGeneric.AnimationState.Dead || this.m_animationState == BossGeneric.AnimationState.Death)
		{
			return false;
		}
		this.m_currentWaypoint = 0;
		this.m_path.ClearCorners();
		bool pathFound;
		if (!ClassicGameplay.Instance.BossModeActive)
		{
			pathFound = NavMesh.CalculatePath(this.Position, destination, SoldiersManager.NavmeshPassableMask, this.m_path.NavPath);
		}
		else
		{
			// Boss mode skips the navmesh query and replaces the wrapper with a complete path
			// straight to the destination.
			pathFound = true;
			this.m_path = new NavMeshPathWrapper(new Vector3[]
			{
				this.Position,
				destination
			}, NavMeshPathStatus.PathComplete);
		}
		if (pathFound)
		{
			if (this.m_path.corners.Length >= 2)
			{
				this.m_waypoints = new Vector3[this.m_path.corners.Length - 1];
				Array.Copy(this.m_path.corners, 1, this.m_waypoints, 0, this.m_path.corners.Length - 1);
				destination = this.m_waypoints[this.m_waypoints.Length - 1];
			}
			else
			{
				this.m_waypoints = null;
				pathFound = false;
			}
		}
		else
		{
			this.m_waypoints = null;
		}
		this.Destination = destination;
		this.m_animationState = BossGeneric.AnimationState.PrepareMoving;
		this.m_isSlowing = false;
		return pathFound;
	}

	/// <summary>
	/// Keeps the current target while it is alive (or a leader) and still within ShootRange on the
	/// horizontal plane. Otherwise it collects every unit of the given squads and picks the nearest
	/// one whose horizontal distance is under ShootRange, comparing squared distances. Example:
	/// with ShootRange 10, a unit at offset (6, 0, 7) has squared distance 85, which is under 100,
	/// so it qualifies.
	/// </summary>
	public override void FindTarget(List<Squad> squadsInRange)
	{
		if (this.m_timeNextTargetCheck > Time.time)
		{
			return;
		}
		if (this.Target != null && (this.Target.IsLeader || !this.Target.IsDead))
		{
			Vector3 toTarget = this.Target.Position - this.Position;
			toTarget.y = 0f;
			if (toTarget.sqrMagnitude < this.TeamInformation.ShootRange * this.TeamInformation.ShootRange)
			{
				return;
			}
		}
		this.m_unitsToShoot.Clear();
		for (int i = 0; i < squadsInRange.Count; i++)
		{
			this.m_unitsToShoot.AddRange(squadsInRange[i].Units);
		}
		this.Target = null;
		Vector3 toUnit = Vector3.zero;
		Vector3 toNearest = Vector3.zero;
		float nearestDistanceSq = float.MaxValue;
		for (int j = 0; j < this.m_unitsToShoot.Count; j++)
		{
			Unit unit = this.m_unitsToShoot[j];
			if (unit != null)
			{
				toUnit = unit.Position - this.Position;
				toUnit.y = 0f;
				float sqrMagnitude = toUnit.sqrMagnitude;
				if (sqrMagnitude < this.TeamInformation.ShootRange * this.TeamInformation.ShootRange)
				{
					if (sqrMagnitude < nearestDistanceSq)
					{
						nearestDistanceSq = sqrMagnitude;
						toNearest = toUnit;
						this.Target = unit;
					}
				}
			}
		}
		this.m_timeNextTargetCheck = Time.time + 0.1f;
		if (this.Target != null)
		{
			// If a ray toward the chosen unit hits the "Not Walkable" layer before reaching it,
			// the target is dropped and the next search waits 0.3 s.
			Ray ray = new Ray(this.Position, toNearest);
			if (Physics.Raycast(ray, Mathf.Sqrt(nearestDistanceSq), 1 << LayerMask.NameToLayer("Not Walkable")))
			{
				this.Target = null;
				this.m_timeNextTargetCheck = Time.time + 0.3f;
			}
		}
		if (this.Target != null)
		{
			this.m_dontMoveTimer = Time.time;
		}
	}

	protected void SetMaterialColor()
	{
	}

	protected void SetPaintingPercent(float remainingLifePercent)
	{
		Color playerColor = GameTools.PlayerColor;
		Color enemyColor = GameTools.EnemyColor;
		enemyColor.a = remainingLifePercent;
	}

	/// <summary>
	/// Only a living boss shoots, and only when it has both a target and a shoot handler. The
	/// target is handed over and then cleared, so FindTarget searches again.
	/// </summary>
	public override void Shoot()
	{
		if (this.m_animationState == BossGeneric.AnimationState.Dead || this.m_animationState == BossGeneric.AnimationState.Death)
		{
			return;
		}
		if (this.Target != null && this.m_currentShootHandler != null)
		{
			this.m_currentShootHandler.ShootTarget = this.Target;
			this.m_animationState = BossGeneric.AnimationState.Shooting;
			AudioController.Play("Fol_Veh_TankGen_Turret_Lp");
			this.Target = null;
		}
	}

	/// <summary>
	/// Adds one to the "AA024" success counter, recomputes the squad's center of mass and enters
	/// the Death state.
	/// </summary>
	protected override void InternalKill()
	{
		SuccesManager.Instance.AddVarData("AA024", 1, false);
		this.Squad.ComputeCenterOfMass();
		this.m_animationState = BossGeneric.AnimationState.Death;
		this.OnKillArmoredUnit();
		this.ResetColorVehicle();
	}

	protected override void InternalHit()
	{
		// Negative life skips the repaint. Otherwise the fraction is life over InitialLife, so 40
		// of 160 gives 0.25.
		if (this.Life < 0)
		{
			return;
		}
		float remainingLifePercent = (float)this.Life / this.m_bossMonoBehavior.InitialLife;
		this.SetPaintingPercent(remainingLifePercent);
	}

	/// <summary>
	/// Places the object and the unit, then fetches the BossGenericMonoBehavior. Until this runs,
	/// InternalHit has no component to read the initial life from.
	/// </summary>
	public override void InitializePosition(Vector3 position)
	{
		base.GameObject.transform.position = position;
		base.Position = position;
		this.Destination = position;
		this.m_bossMonoBehavior = base.GameObject.GetComponent<BossGenericMonoBehavior>();
	}
}
