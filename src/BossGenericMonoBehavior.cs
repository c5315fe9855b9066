/*
 * Boss prefab component whose CreateUnit returns a BossGeneric, holding part references.
 */
using Gameplay_Common;
using UnityEngine;

public class BossGenericMonoBehavior : UnitMonoBehaviour
{
	public BossBodyMonoBehavior Body;

	public BossLegsMonoBehavior Legs;

	public BossCanonMonoBehavior LongCanon;

	public BossCanonMonoBehavior[] Canons;

	protected override Unit CreateUnit()
	{
		return new BossGeneric();
	}
}
