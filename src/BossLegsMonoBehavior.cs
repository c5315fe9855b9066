/*
 * Marks where BossGeneric.Create seats the body on the legs.
 */
using Gameplay_Common;
using UnityEngine;

public class BossLegsMonoBehavior : MonoBehaviour
{
	public Transform PositionBody;
}
