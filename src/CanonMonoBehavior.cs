using Gameplay_Common;
using UnityEngine;

/// <summary>
/// Inspector settings for Canon: its shooting, its upgrade level (1 to 3) and the parts that take
/// the players' colours.
/// </summary>
public class CanonMonoBehavior : UnitMonoBehaviour
{
    public float Range = 20f;
    public float ShootAreaDamage = 4f;
    public int ShootDamage = 20;
    // Seconds between shots.
    public float ShootRate = 2f;
    public int UpgradeLevel = 1;

    public GameObject Visual;
    public GameObject Top;
    public GameObject Canon;
    public GameObject Canon2;
    public GameObject Canon3;
    public Material CanonVectorLineMaterial;

    protected override Unit CreateUnit()
    {
        return new Canon();
    }
}
