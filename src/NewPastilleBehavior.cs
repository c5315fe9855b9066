using UnityEngine;

/// <summary>
/// The "new" badge on a menu button.
/// </summary>
public class NewPastilleBehavior : MonoBehaviour
{
    // The badge pops in.
    public void setNewIcon()
    {
        GenericTool.TweenScaleBumpIn(gameObject, Vector3.one);
    }
}
