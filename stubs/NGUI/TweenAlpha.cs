// Stand-in for the NGUI kit's alpha tween (see UITweener): the alpha of the widget or panel on the
// object runs from from to to.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from;
    public float to;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        return tween.Finish<TweenAlpha>();
    }

    private float value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            UIPanel panel = GetComponent<UIPanel>();
            return widget != null ? widget.alpha : panel != null ? panel.alpha : 1f;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            UIPanel panel = GetComponent<UIPanel>();
            if (widget != null)
            {
                widget.alpha = value;
            }
            if (panel != null)
            {
                panel.alpha = value;
            }
        }
    }

    protected override void Sample(float factor)
    {
        value = from + (to - from) * factor;
    }
}
