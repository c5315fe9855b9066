/*
 * Runs a fixed cannon that fires along a lane toward a target marker or along a given direction,
 * and shows a warning feedback on the ground. Each Create sets either the direction or the column
 * and line before calling InitializePosition. InitializePosition fetches the CanonMonoBehavior,
 * finds the marker, turns the cannon and slides the warning object out to the end of its range.
 * Initialize and SetTeamInformation read that component afterwards. Each update refreshes targets
 * and re-aims the warning feedback while the warning object moves. Shoot launches a pooled cannon
 * ball along the aim, and GetDistanceToLine measures how far a point lies from the lane.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Feedbacks;
using UnityEngine;

public class Canon : Unit
{
	private Vector3 m_oldWarningPos;

	private int m_initialLife;

	private List<Unit> m_unitsToShoot;

	private CanonMonoBehavior m_canon;

	/// <summary>
	/// Fixed firing direction; when null, the aim comes from the marker in m_targetTransform.
	/// </summary>
	private Vector3? m_direction;

	private CanonFeedback m_canonFeedback;

	private Transform m_targetTransform;

	/// <summary>
	/// Cleared by the first Shoot, which also drops any target chosen before it.
	/// </summary>
	private bool m_firstShot = true;

	/// <summary>
	/// Column and line of the marker to aim at; -1 means none was given.
	/// </summary>
	private int m_columnToDefend = -1;

	private int m_lineToDefend = -1;

	public Canon()
	{
		this.m_unitsToShoot = new List<Unit>();
		this.m_canonFeedback = new CanonFeedback();
		this.m_oldWarningPos = default(Vector3);
	}

	/// <summary>
	/// Returns the unit rather than the squad. The direction must be set before InitializePosition,
	/// which reads it. itemUpgrade picks both the prefab and the AI, so 1 gives "Canon1" and
	/// "CanonAI1".
	/// </summary>
	public static Unit Create(Vector3 position, int itemUpgrade, Vector3? direction = null)
	{
		Squad squad = SoldiersManager.Instance.CreateASquadOf(Resources.Load("Canon" + itemUpgrade), 100, Vector3.zero, null, 0, true, string.Empty, false, false, true, true);
		squad.DisableShoot = true;
		(squad.FirstUnit as Canon).m_direction = direction;
		squad.FirstUnit.InitializePosition(position);
		squad.AddAI("CanonAI" + itemUpgrade, 0.02f);
		return squad.FirstUnit;
	}

	/// <summary>
	/// Does nothing while the warning object stays where it was last seen, so the feedback is
	/// rebuilt only when the object moves, such as during the 2 s slide started in
	/// InitializePosition. The line runs on the ground from the cannon to a point 4.2 units short
	/// of the warning object, along the normalized horizontal aim. Example: a cannon at the origin
	/// aiming along +x, with the warning at (10.5, 0, 0), gives a line ending at (6.3, 0, 0).
	/// </summary>
	public void InitWarning()
	{
		if (this.m_oldWarningPos == this.m_canonFeedback.WarningObject.transform.position)
		{
			return;
		}
		Vector3 aim;
		if (!this.m_direction.HasValue)
		{
			aim = this.m_targetTransform.position - this.Position;
		}
		else
		{
			aim = this.m_direction.Value;
		}
		aim.y = 0f;
		aim.Normalize();
		this.m_canonFeedback.Position = this.Position;
		this.m_canonFeedback.ShootParameter = this.ShootParameter;
		this.m_oldWarningPos = this.m_canonFeedback.WarningObject.transform.position;
		Vector3 destination = this.m_canonFeedback.WarningObject.transform.position - aim * 4.2f;
		destination = new Vector3(destination.x, 0f, destination.z);
		Vector3 from = new Vector3(this.Position.x, 0f, this.Position.z);
		this.m_canonFeedback.Initialize(from, destination);
	}

	/// <summary>
	/// Column and line are set before InitializePosition because it uses them to look up the
	/// marker.
	/// </summary>
	public static Squad Create(Vector3 position, int itemUpgrade, int column, int line)
	{
		Squad squad = SoldiersManager.Instance.CreateASquadOf(Resources.Load("Canon" + itemUpgrade), 100, Vector3.zero, null, 0, true, string.Empty, false, false, true, true);
		(squad.FirstUnit as Canon).m_columnToDefend = column;
		(squad.FirstUnit as Canon).m_lineToDefend = line;
		squad.DisableShoot = true;
		squad.FirstUnit.InitializePosition(position);
		squad.AddAI("CanonAI" + itemUpgrade, 0.02f);
		return squad;
	}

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
			return 2f;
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
	/// Reads m_canon, which only InitializePosition assigns, so that call must come first.
	/// </summary>
	public override void Initialize()
	{
		this.m_initialLife = this.Life;
		this.SetMaterialColor();
		this.m_canonFeedback.LineVectorMaterial = this.m_canon.CanonVectorLineMaterial;
		this.CylinderSize = 2.5f;
	}

	/// <summary>
	/// Searches for targets among the squads from GetSquads(0), then refreshes the warning
	/// feedback.
	/// </summary>
	public override bool UpdateInternal(bool stopMove)
	{
		this.UpdateAnimations();
		List<Squad> squads = SoldiersManager.Instance.GetSquads(0);
		this.FindTarget(squads);
		this.InitWarning();
		return false;
	}

	public override void Stop()
	{
	}

	/// <summary>
	/// Copies the given values, then replaces range, area damage, damage and rate with the values
	/// on the cannon component.
	/// </summary>
	public override void SetTeamInformation(TeamInformation teamInfos)
	{
		this.m_teamInformation = new TeamInformation(teamInfos);
		this.m_teamInformation.ShootRange = this.m_canon.Range;
		this.m_teamInformation.ShootAreaDamage = this.m_canon.ShootAreaDamage;
		this.m_teamInformation.ShootDamage = this.m_canon.ShootDamage;
		this.m_teamInformation.ShootRate = this.m_canon.ShootRate;
	}

	public override void InitializePosition(Vector3 position)
	{
		this.m_canon = base.GameObject.GetComponent<CanonMonoBehavior>();
		base.GameObject.transform.position = position;
		base.Position = position;
		// Aiming and the warning setup happen when a column was given, or when no direction was.
		if (this.m_columnToDefend != -1 || !this.m_direction.HasValue)
		{
			if (!this.m_direction.HasValue)
			{
				// Lookup order: "TargetCanon" when no column was given. Otherwise
				// "TargetCanon_<column>_<line>", then "TargetCanon_<column>", then an error log
				// followed by "TargetCanon".
				GameObject marker = null;
				if (this.m_columnToDefend == -1)
				{
					marker = GameObject.Find("TargetCanon");
				}
				else
				{
					marker = GameObject.Find("TargetCanon_" + this.m_columnToDefend + "_" + this.m_lineToDefend);
				}
				if (marker == null)
				{
					marker = GameObject.Find("TargetCanon_" + this.m_columnToDefend);
				}
				if (marker == null)
				{
					global::Debug.LogError("can't find TargetCanon_" + this.m_columnToDefend + "_" + this.m_lineToDefend);
					marker = GameObject.Find("TargetCanon");
				}
				this.m_targetTransform = marker.transform;
				base.GameObject.transform.rotation = Quaternion.LookRotation(this.m_targetTransform.position - this.Position, Vector3.up);
			}
			else
			{
				base.GameObject.transform.rotation = Quaternion.LookRotation(this.m_direction.Value, Vector3.up);
			}
			this.m_canonFeedback.Position = this.Position;
			this.m_canonFeedback.ShootParameter = this.ShootParameter;
			this.m_canonFeedback.InitializePosition(this.Position);
			// The warning object slides over 2 s to a ground point Range + 0.5 units along the
			// horizontal aim toward the marker, raised by 0.005. With Range 20 it ends 20.5 units
			// away.
			Vector3 aim = this.m_targetTransform.position - this.Position;
			aim.y = 0f;
			aim.Normalize();
			float warningDistance = this.m_canon.Range + 0.5f;
			Vector3 destination = this.Position + aim * warningDistance;
			destination.y = 0f;
			TweenPosition.Begin(this.m_canonFeedback.WarningObject, 2f, destination + new Vector3(0f, 0.005f, 0f));
		}
	}

	/// <summary>
	/// Returns the horizontal distance from a point to the line through the target along the aim.
	/// Returns float.MaxValue when the point is out of range of either the canon or the far end of
	/// the line, or when the canon is dead.
	/// </summary>
	public float GetDistanceToLine(Vector3 pointPosition)
	{
		Vector3 aim = this.m_targetTransform.position - this.Position;
		aim.y = 0f;
		// lineOffset folds the target's position into the horizontal cross product, so cross
		// equals the absolute value of aim × (point - target), and cross / aimLength is the
		// perpendicular distance. Example: cannon at the origin, target at (10, 0, 0) and point
		// (5, 0, 3) give lineOffset 0, cross |0·5 - 10·3| = 30, aimLength 10 and a result of 3.
		float lineOffset = aim.x * this.m_targetTransform.position.z - aim.z * this.m_targetTransform.position.x;
		float cross = Mathf.Abs(aim.z * pointPosition.x - aim.x * pointPosition.z + lineOffset);
		float aimLength = aim.magnitude;
		aim.Normalize();
		float farEndDistance = this.m_canon.Range + 0.5f;
		Vector3 farEnd = this.Position + aim * farEndDistance;
		// These range tests use full 3D distances: one to the cannon, and one to the far end Range
		// + 0.5 units along the aim.
		if ((pointPosition - farEnd).magnitude > this.m_canon.Range || (pointPosition - this.Position).magnitude > this.m_canon.Range || this.IsDead)
		{
			return float.MaxValue;
		}
		return cross / aimLength;
	}

	/// <summary>
	/// Removes the cannon from its squad, ends its feedback, and plays the death sound and
	/// animation for its upgrade level. Level 3 also lifts the smoke by 1. A coroutine on the
	/// component spawns the smoke 0.1 s later, offset by (1, offsetY, 1).
	/// </summary>
	protected override void InternalKill()
	{
		this.Squad.ComputeCenterOfMass();
		this.Squad.Remove(this);
		this.m_canonFeedback.InternalKill();
		AudioController.Play("Fol_Veh_Canon0" + this.m_canon.UpgradeLevel + "_Death");
		float offsetY = 0f;
		if (this.m_canon.UpgradeLevel == 1)
		{
			this.GameObject.GetComponentInChildren<Animation>().Play("TW_ArtillerySmallA@Death_01");
		}
		else if (this.m_canon.UpgradeLevel == 2)
		{
			this.GameObject.GetComponentInChildren<Animation>().Play("TW_ArtilleryMediumA@Death_01");
		}
		else if (this.m_canon.UpgradeLevel == 3)
		{
			this.GameObject.GetComponentInChildren<Animation>().Play("TW_ArtilleryBigA@Death_01");
			offsetY = 1f;
		}
		this.m_canon.StartCoroutine(this.CreateSmoke(offsetY));
		this.OnKillArmoredUnit();
		this.ResetColorVehicle();
	}

	private IEnumerator CreateSmoke(float offsetY)
	{
		yield return new WaitForSeconds(0.1f);
		GameObjectExtension.Instantiate("Feedbacks/Smoke", this.m_canon.transform.position + new Vector3(1f, offsetY, 1f), Quaternion.identity);
		yield break;
	}

	/// <summary>
	/// Sets the player and enemy colors on the visual, top and cannon renderers, and on the second
	/// and third cannons when they exist.
	/// </summary>
	protected void SetMaterialColor()
	{
		this.m_canon.Visual.renderer.material.SetColor("_MyColor", GameTools.PlayerColor);
		this.m_canon.Visual.renderer.material.SetColor("_TheirColor", GameTools.EnemyColor);
		this.m_canon.Top.renderer.material.SetColor("_MyColor", GameTools.PlayerColor);
		this.m_canon.Top.renderer.material.SetColor("_TheirColor", GameTools.EnemyColor);
		this.m_canon.Canon.renderer.material.SetColor("_MyColor", GameTools.PlayerColor);
		this.m_canon.Canon.renderer.material.SetColor("_TheirColor", GameTools.EnemyColor);
		if (this.m_canon.Canon2 != null)
		{
			this.m_canon.Canon2.renderer.material.SetColor("_MyColor", GameTools.PlayerColor);
			this.m_canon.Canon2.renderer.material.SetColor("_TheirColor", GameTools.EnemyColor);
		}
		if (this.m_canon.Canon3 != null)
		{
			this.m_canon.Canon3.renderer.material.SetColor("_MyColor", GameTools.PlayerColor);
			this.m_canon.Canon3.renderer.material.SetColor("_TheirColor", GameTools.EnemyColor);
		}
	}

	/// <summary>
	/// Works like SetMaterialColor, except that the enemy color's alpha is the remaining life
	/// fraction.
	/// </summary>
	protected void SetPaintingPercent(float remainingLifePercent)
	{
		Color playerColor = GameTools.PlayerColor;
		Color enemyColor = GameTools.EnemyColor;
		enemyColor.a = remainingLifePercent;
		this.m_canon.Visual.renderer.material.SetColor("_MyColor", playerColor);
		this.m_canon.Visual.renderer.material.SetColor("_TheirColor", enemyColor);
		this.m_canon.Top.renderer.material.SetColor("_MyColor", playerColor);
		this.m_canon.Top.renderer.material.SetColor("_TheirColor", enemyColor);
		this.m_canon.Canon.renderer.material.SetColor("_MyColor", playerColor);
		this.m_canon.Canon.renderer.material.SetColor("_TheirColor", enemyColor);
		if (this.m_canon.Canon2 != null)
		{
			this.m_canon.Canon2.renderer.material.SetColor("_MyColor", playerColor);
			this.m_canon.Canon2.renderer.material.SetColor("_TheirColor", enemyColor);
		}
		if (this.m_canon.Canon3 != null)
		{
			this.m_canon.Canon3.renderer.material.SetColor("_MyColor", playerColor);
			this.m_canon.Canon3.renderer.material.SetColor("_TheirColor", enemyColor);
		}
	}

	protected override void InternalHit()
	{
		// Example: 30 of 60 life gives an enemy color alpha of 0.5.
		float remainingLifePercent = (float)this.Life / this.m_initialLife;
		this.SetPaintingPercent(remainingLifePercent);
		// A hit animation is added only when none is already running.
		UnitAnimation animation = base.GetAnimation<UnitAnimationHit>();
		if (animation == null)
		{
			this.Animations.Add(new UnitAnimationHit("Hit"));
		}
	}

	/// <summary>
	/// Returns the marker position when aiming at a marker, and the cannon's own position when it
	/// has a fixed direction.
	/// </summary>
	public Vector3 GetDestination()
	{
		if (!this.m_direction.HasValue)
		{
			return this.m_targetTransform.position;
		}
		return this.Position;
	}

	public override void Shoot()
	{
		if (this.m_firstShot)
		{
			this.Target = null;
			this.m_firstShot = false;
		}
		// The ball's lifetime is ShootParameter divided by speed, so 60 at speed 30 lasts 2 s.
		float distance = this.ShootParameter;
		float speed = UnityEngine.Random.Range(30, 30);
		float lifeTime = distance / speed;
		// The target stays at the origin when aiming at a marker; with a fixed direction it is 10
		// direction lengths ahead of the cannon.
		Vector3 target = Vector3.zero;
		Vector3 aim;
		if (!this.m_direction.HasValue)
		{
			aim = this.m_targetTransform.position - this.Position;
		}
		else
		{
			aim = this.m_direction.Value;
			target = this.Position + aim * 10f;
		}
		aim.y = 0f;
		aim.Normalize();
		// The ball starts 0.5 units above the cannon.
		Vector3 start = this.Position;
		start.y += 0.5f;
		GameObject bullet = PoolManager.Spawn(Resources.Load("Soldiers/CanonBullet") as GameObject);
		bullet.transform.position = start;
		bullet.SetActive(true);
		GameObject ball = bullet.transform.FindChild("TW_CannonBallA").gameObject;
		// The ball's colors are the reverse of the cannon's own: the enemy color goes in _MyColor
		// and the player color in _TheirColor.
		ball.renderer.material.SetColor("_MyColor", GameTools.EnemyColor);
		ball.renderer.material.SetColor("_TheirColor", GameTools.PlayerColor);
		// Every mesh renderer under the pooled bullet is switched on before launch.
		foreach (MeshRenderer meshRenderer in bullet.GetComponentsInChildren<MeshRenderer>())
		{
			meshRenderer.enabled = true;
		}
		// The bullet shares the cannon's warning object and takes damage and area damage from
		// TeamInformation. Its velocity is speed times the normalized aim, and it is tagged with
		// the cannon's macro tile index.
		bullet.GetComponent<CanonBullet>().Target = target;
		bullet.GetComponent<CanonBullet>().WarningObject = this.m_canonFeedback.WarningObject;
		bullet.GetComponent<CanonBullet>().Damage = base.TeamInformation.ShootDamage;
		bullet.GetComponent<CanonBullet>().AreaDamageSqr = base.TeamInformation.ShootAreaDamage;
		bullet.GetComponent<CanonBullet>().Velocity = speed * aim;
		bullet.GetComponent<CanonBullet>().LifeTime = lifeTime;
		bullet.GetComponent<CanonBullet>().ExplosionOffset = new Vector3(-0.5f, 0f, -0.45f);
		bullet.GetComponent<CanonBullet>().Initialize();
		bullet.AddComponent<MacroItemInformation>().MacroTileIndex = base.Squad.MacroItemInformations.MacroTileIndex;
	}

	/// <summary>
	/// Keeps a living (or leader) target that is still within ShootRange. Otherwise it picks the
	/// nearest unit within 1.5 times ShootRange, with no line-of-sight test, so with ShootRange 20
	/// the nearest unit within 30 units wins.
	/// </summary>
	public override void FindTarget(List<Squad> squadsInRange)
	{
		if (this.TimeNextTargetCheck > Time.time)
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
		float nearestDistanceSq = float.MaxValue;
		for (int j = 0; j < this.m_unitsToShoot.Count; j++)
		{
			Unit unit = this.m_unitsToShoot[j];
			if (unit != null)
			{
				toUnit = unit.Position - this.Position;
				toUnit.y = 0f;
				float sqrMagnitude = toUnit.sqrMagnitude;
				if (sqrMagnitude < this.TeamInformation.ShootRange * 1.5f * (this.TeamInformation.ShootRange * 1.5f) && sqrMagnitude < nearestDistanceSq)
				{
					nearestDistanceSq = sqrMagnitude;
					this.Target = unit;
				}
			}
		}
		// The next search waits at least 0.1 s.
		this.TimeNextTargetCheck = Time.time + 0.1f;
	}
}
