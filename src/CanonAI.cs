using UnityEngine;

/// <summary>
/// The canon's AI: every period it fires the squad's canon at its team's rate (seconds between
/// shots) while the canon has a target.
/// </summary>
public class CanonAI
{
    private readonly Squad m_squad;
    private readonly float m_period;
    private float m_nextCheck;
    private float m_nextShot;

    public CanonAI(Squad squad, float period)
    {
        m_squad = squad;
        m_period = period;
    }

    public void Update()
    {
        Unit canon = m_squad.FirstUnit;
        if (Time.time < m_nextCheck || canon == null || canon.IsDead)
        {
            return;
        }
        m_nextCheck = Time.time + m_period;
        if (canon.Target != null && Time.time >= m_nextShot)
        {
            m_nextShot = Time.time + canon.TeamInformation.ShootRate;
            canon.Shoot();
        }
    }
}
