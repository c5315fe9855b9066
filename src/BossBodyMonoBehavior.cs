using UnityEngine;

/// <summary>
/// Holds the anchors where the boss's canons are placed on its body.
/// </summary>
public class BossBodyMonoBehavior : MonoBehaviour
{
    public Transform PositionMainCanon;
    public Transform[] PositionCanons;
}
