/*
 * Holds bunker settings set on the prefab: seconds between spawns, the minimum and maximum spawn
 * distances, and the defense and spawn formation paths. CreateUnit returns a Bunker.
 */
using System;
using Gameplay_Common;
using UnityEngine;

internal class BunkerMonoBehavior : UnitMonoBehaviour
{
	public exSprite Visual;

	public float SpawnFrequency = 10f;

	public int SpawnDistanceMin = 30;

	public int SpawnDistanceMax = 150;

	[Header("Object References")]
	public string TextureName = "Bunker_0001_";

	public string DefenseFormationName = "Release/Rel_Cercle_14_vide";

	public string SpawnFormationName = "Release/Rel_Triangle_3_vide";

	protected override Unit CreateUnit()
	{
		return new Bunker();
	}
}
