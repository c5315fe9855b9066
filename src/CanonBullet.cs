using UnityEngine;

/// <summary>
/// A canon's shell: it flies at Velocity for LifeTime, then damages the player's (team 0) units
/// within the squared radius AreaDamageSqr, and goes back to its pool.
/// </summary>
public class CanonBullet : MonoBehaviour
{
    // Where a shell fired along a direction aims.
    public Vector3 Target;
    public GameObject WarningObject;
    public int Damage;
    public float AreaDamageSqr;
    public Vector3 Velocity;
    public float LifeTime;
    // Where the explosion shows, from the point of impact.
    public Vector3 ExplosionOffset;

    private float m_timeLeft;

    public void Initialize()
    {
        m_timeLeft = LifeTime;
    }

    void Update()
    {
        transform.position += Velocity * Time.deltaTime;
        m_timeLeft -= Time.deltaTime;
        if (m_timeLeft > 0)
        {
            return;
        }
        foreach (Squad squad in SoldiersManager.Instance.GetSquads(0))
        {
            foreach (Unit unit in squad.Units.ToArray())
            {
                if (GenericTool.GetDistanceWithoutYSq(unit.Position, transform.position) <= AreaDamageSqr)
                {
                    unit.Hit(Damage);
                }
            }
        }
        gameObject.SetActive(false);
    }
}
