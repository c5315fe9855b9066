/*
 * Runs a stationary bunker unit that spawns formations around itself. On its first update it
 * spawns a defense formation. After that, each update measures the horizontal distance to the
 * nearest unit of the squads from GetSquads(0). While that distance lies inside a configured band,
 * a timer counts down and spawns a player-following formation when it runs out. Every spawned
 * squad is tagged with the bunker's macro tile index. As life drops, the meshes flash more often,
 * and on death a coroutine hosted on the BunkerMonoBehavior scales the bunker and adds smoke.
 * InitializePosition must run before the first update, because it fetches the component all of
 * this reads.
 */
using System.Collections;
using System.Collections.Generic;
using Feedbacks;
using UnityEngine;

internal class Bunker : Unit
{
	/// <summary>
	/// Seconds waited since the last flash ended; a new flash starts once this reaches the current
	/// pause duration.
	/// </summary>
	private float m_timeBetweenLifeColor;

	/// <summary>
	/// Seconds into the current flash; it is reset together with the pause timer once it passes the
	/// flash duration.
	/// </summary>
	private float m_lifeColorTimer;

	private Color m_lifeColor;

	/// <summary>
	/// Starts at 0, so the first update inside the spawn band spawns at once.
	/// </summary>
	private float m_timerSpawn;

	private bool m_initialized;

	private BunkerMonoBehavior m_bunker;

	private float m_initialLife;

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
	/// The prefab is picked by upgrade level, so itemUpgrade 2 loads "Bunker2". The position is
	/// applied after the squad exists.
	/// </summary>
	public static Squad Create(Vector3 position, int itemUpgrade)
	{
		Squad squad = SoldiersManager.Instance.CreateASquadOf(Resources.Load("Bunker" + itemUpgrade), 100, Vector3.zero, null, 0, true, string.Empty, false, false, true, true);
		squad.DisableShoot = true;
		squad.FirstUnit.InitializePosition(position);
		return squad;
	}

	public override void Initialize()
	{
		// Kept as a float so that UpdateLifeColor divides to a fraction.
		this.m_initialLife = this.Life;
		this.CylinderSize = 5f;
	}

	public override bool UpdateInternal(bool stopMove)
	{
		this.UpdateLifeColor();
		this.UpdateAnimations();
		// The defense formation spawns only on the first update.
		if (!this.m_initialized)
		{
			this.m_initialized = true;
			SpawnAction spawnAction = new SpawnAction(0, base.GameObject.transform.position, this.m_bunker.DefenseFormationName, -1, null);
			spawnAction.Update();
			this.SpawnedSquadSetHistoryInfos();
		}
		float nearestDistanceSq = float.MaxValue;
		List<Squad> squads = SoldiersManager.Instance.GetSquads(0);
		foreach (Squad squad in squads)
		{
			foreach (Unit unit in squad.Units)
			{
				float distanceWithoutYSq = GenericTool.GetDistanceWithoutYSq(unit.Position, this.Position);
				if (distanceWithoutYSq < nearestDistanceSq)
				{
					nearestDistanceSq = distanceWithoutYSq;
				}
			}
		}
		// Spawning needs the nearest unit to be at or beyond SpawnDistanceMin and within
		// SpawnDistanceMax widened by BunkerSpawnDistance percent, compared as squares. Example:
		// min 30, max 150 and 20 percent accept squared distances from 900 to 32400, that is 180
		// units. With no units found, the distance stays at float.MaxValue and nothing spawns.
		if (nearestDistanceSq >= this.m_bunker.SpawnDistanceMin * this.m_bunker.SpawnDistanceMin && nearestDistanceSq <= (this.m_bunker.SpawnDistanceMax + this.m_bunker.SpawnDistanceMax * GlobalsVariables.BunkerSpawnDistance / 100f) * (this.m_bunker.SpawnDistanceMax + this.m_bunker.SpawnDistanceMax * GlobalsVariables.BunkerSpawnDistance / 100f))
		{
			this.m_timerSpawn -= Time.deltaTime;
			if (this.m_timerSpawn < 0f)
			{
				// The wait between spawns shrinks by BunkerSpawnRate percent: frequency 10 and
				// rate 20 give 8 seconds.
				this.m_timerSpawn = this.m_bunker.SpawnFrequency - this.m_bunker.SpawnFrequency * GlobalsVariables.BunkerSpawnRate / 100f;
				this.SpawnUnits();
			}
		}
		return false;
	}

	/// <summary>
	/// Above 75 percent life nothing flashes. Lower bands shorten the pause between flashes: 1 s
	/// above 60 percent, 0.5 s above 40, 0.25 s above 10, and none below that, with flashes lasting
	/// 0.25 s or 0.15 s. Example: at 50 percent, a 0.25 s flash follows each 0.5 s pause.
	/// </summary>
	private void UpdateLifeColor()
	{
		if (this.IsDead)
		{
			return;
		}
		float lifePercent = this.Life / this.m_initialLife;
		float flashDuration = 0.15f;
		float pauseDuration = 0f;
		if (lifePercent > 0.75f)
		{
			return;
		}
		if (lifePercent > 0.6f)
		{
			flashDuration = 0.25f;
			pauseDuration = 1f;
		}
		else if (lifePercent > 0.4f)
		{
			flashDuration = 0.25f;
			pauseDuration = 0.5f;
		}
		else if (lifePercent > 0.1f)
		{
			flashDuration = 0.15f;
			pauseDuration = 0.25f;
		}
		this.m_timeBetweenLifeColor += Time.deltaTime;
		if (this.m_timeBetweenLifeColor < pauseDuration)
		{
			return;
		}
		this.m_lifeColorTimer += Time.deltaTime;
		// The flash brightness follows a sine over flashDuration seconds and is kept near 0.2 by
		// the modulo.
		float brightness = (Mathf.Sin(this.m_lifeColorTimer * Mathf.PI / flashDuration) * 2f - 1f) * 0.5f;
		brightness = brightness % 0.25f + 0.2f;
		this.m_lifeColor = new Color(brightness, brightness, brightness, this.m_bunker.Visual.color.a);
		foreach (MeshRenderer meshRenderer in base.GameObject.GetComponentsInChildren<MeshRenderer>())
		{
			meshRenderer.material.SetColor("_AddColor", this.m_lifeColor);
		}
		// After a flash, both timers restart and the added color goes back to black.
		if (this.m_lifeColorTimer > flashDuration)
		{
			this.m_lifeColorTimer = 0f;
			this.m_timeBetweenLifeColor = 0f;
			foreach (MeshRenderer meshRenderer in base.GameObject.GetComponentsInChildren<MeshRenderer>())
			{
				meshRenderer.material.SetColor("_AddColor", Color.black);
			}
		}
	}

	/// <summary>
	/// Spawns the spawn formation at the bunker with the "SquadFollowPlayer" script, then tags the
	/// new squad.
	/// </summary>
	private void SpawnUnits()
	{
		SpawnAction spawnAction = new SpawnAction(0, base.GameObject.transform.position, this.m_bunker.SpawnFormationName, -1, null);
		spawnAction.Script = "SquadFollowPlayer";
		spawnAction.Update();
		this.SpawnedSquadSetHistoryInfos();
	}

	public override void Stop()
	{
	}

	public override void InitializePosition(Vector3 position)
	{
		base.GameObject.transform.position = position;
		base.Position = position;
		this.m_bunker = base.GameObject.GetComponent<BunkerMonoBehavior>();
	}

	/// <summary>
	/// Stops position updates on the component and runs the death sequence as a coroutine hosted
	/// there, because the unit itself is not a MonoBehaviour.
	/// </summary>
	protected override void InternalKill()
	{
		this.m_bunker.UpdatePosition = false;
		this.OnKillArmoredUnit();
		this.ResetColorVehicle();
		this.m_bunker.StartCoroutine(this.DeadAnimation());
	}

	/// <summary>
	/// Removes the bunker from its squad and enables its TweenScale. After 1.35 s it shows smoke at
	/// Smoke2, then Smoke1, then Smoke4 and Smoke3, with 0.12 s between steps.
	/// </summary>
	private IEnumerator DeadAnimation()
	{
		AudioController.Play("Fol_Veh_Bunker_Death");
		this.Squad.ComputeCenterOfMass();
		this.Squad.Remove(this);
		TweenScale ts = base.GameObject.GetComponent<TweenScale>();
		ts.enabled = true;
		yield return new WaitForSeconds(1.35f);
		this.ShowSmoke(base.GameObject.transform.Find("Smoke2"));
		yield return new WaitForSeconds(0.12f);
		this.ShowSmoke(base.GameObject.transform.Find("Smoke1"));
		yield return new WaitForSeconds(0.12f);
		this.ShowSmoke(base.GameObject.transform.Find("Smoke4"));
		this.ShowSmoke(base.GameObject.transform.Find("Smoke3"));
		yield break;
	}

	/// <summary>
	/// The smoke snaps to zero scale and grows to full size over 2 s. The first two curve keys are
	/// replaced so the smoke reaches 30 percent in the first tenth of that time. The curve must
	/// start with at least two keys.
	/// </summary>
	private void ShowSmoke(Transform parent)
	{
		GameObject smoke = GameObjectExtension.Instantiate("Feedbacks/Smoke", Vector3.zero, Quaternion.identity);
		smoke.transform.parent = parent;
		smoke.transform.localPosition = Vector3.zero;
		smoke.transform.localScale = Vector3.one;
		TweenScale.Begin(smoke, 0f, Vector3.zero);
		TweenScale tweenScale = TweenScale.Begin(smoke, 2f, Vector3.one);
		tweenScale.animationCurve.RemoveKey(0);
		tweenScale.animationCurve.RemoveKey(0);
		tweenScale.animationCurve.AddKey(0f, 0f);
		tweenScale.animationCurve.AddKey(0.1f, 0.3f);
		tweenScale.animationCurve.AddKey(1f, 1f);
	}

	protected override void InternalHit()
	{
		// A hit animation is added only when none is already running, so hits do not stack.
		UnitAnimation animation = base.GetAnimation<UnitAnimationHit>();
		if (animation == null)
		{
			this.Animations.Add(new UnitAnimationHit("Hit"));
		}
	}

	public override void Shoot()
	{
	}

	/// <summary>
	/// Reads SpawnAction.LastCreatedSquad, so it must follow the SpawnAction.Update call it belongs
	/// to.
	/// </summary>
	private void SpawnedSquadSetHistoryInfos()
	{
		SpawnAction.LastCreatedSquad.MacroItemInformations = new MacroItemInformationUnit();
		SpawnAction.LastCreatedSquad.MacroItemInformations.MacroTileIndex = base.Squad.MacroItemInformations.MacroTileIndex;
		SpawnAction.LastCreatedSquad.DontActiveDestroyHistory = true;
	}
}
