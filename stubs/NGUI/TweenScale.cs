// Stand-in for the NGUI kit's scale tween (see UITweener): the object's local scale runs from
// from to to.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween.Finish<TweenScale>();
    }

    protected override void Sample(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}
