using UnityEngine;

/// <summary>
/// The shop's root, which runs the shop's animations.
/// </summary>
public class ShopRootUI : MonoBehaviour
{
}
