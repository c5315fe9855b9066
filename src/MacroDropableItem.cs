using UnityEngine;

/// <summary>
/// A defence item placed on a tile of the macro map.
/// </summary>
public class MacroDropableItem : MonoBehaviour
{
    public InventoryItem ItemInfos;
    // Shown while the item burns.
    public GameObject Smoke;

    // The item's prefab name.
    public string GetName()
    {
        return name.Replace("(Clone)", "");
    }

    public void SetSmoke(bool smoke)
    {
        Smoke.SetActive(smoke);
    }

    // The destroyed item fades out.
    public void HideDestroyedItem()
    {
        gameObject.TweenAlphaInChildren(0.5f, 0f, false);
    }

    /// <summary>
    /// Items lower on the map draw on top: the depth is 4096 minus the tile's and the item's
    /// local y.
    /// </summary>
    public void SetDepth()
    {
        int depth = 4096 - (int)transform.parent.localPosition.y - (int)transform.localPosition.y;
        foreach (UISprite sprite in GetComponentsInChildren<UISprite>())
        {
            sprite.depth = depth;
        }
    }
}
