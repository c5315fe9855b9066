// Stand-in for the NGUI kit's rotation tween (see UITweener): the object's local rotation turns
// from the Euler angles from to to.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
    }
}
