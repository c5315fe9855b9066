using UnityEngine;

/// <summary>
/// One of the boss's canons.
/// </summary>
public class BossCanonMonoBehavior : MonoBehaviour
{
}
