using UnityEngine;

/// <summary>
/// The training button: the player attacks their own area.
/// </summary>
public class AttackMyselfButton : MonoBehaviour
{
    public AreaBehavior Area;
}
