using UnityEngine;

/// <summary>
/// A tab of the shop; a disabled one takes no clicks.
/// </summary>
public class ShopCategoryButton : MonoBehaviour
{
    public void EnableCategory(bool enable)
    {
        collider.enabled = enable;
    }
}
