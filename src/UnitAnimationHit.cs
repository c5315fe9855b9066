using UnityEngine;

/// <summary>
/// The hit: the unit's Animation plays the clip of that name, over a quarter of a second.
/// </summary>
public class UnitAnimationHit : UnitAnimation
{
    private const float Duration = 0.25f;

    private readonly string m_clip;
    private float m_endTime = -1f;

    public UnitAnimationHit(string clip)
    {
        m_clip = clip;
    }

    public override bool Update(Unit unit)
    {
        if (m_endTime < 0)
        {
            m_endTime = Time.time + Duration;
            Animation animation = unit.GameObject.GetComponentInChildren<Animation>();
            if (animation != null)
            {
                animation.Play(m_clip);
            }
        }
        return Time.time >= m_endTime;
    }
}
