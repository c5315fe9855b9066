/// <summary>
/// A team's shooting: range, damage per hit, the squared radius a hit damages around it, and the
/// seconds between shots.
/// </summary>
public class TeamInformation
{
    public float ShootRange = 10f;
    public int ShootDamage = 10;
    public float ShootAreaDamage = 4f;
    public float ShootRate = 1f;

    public TeamInformation()
    {
    }

    public TeamInformation(TeamInformation other)
    {
        ShootRange = other.ShootRange;
        ShootDamage = other.ShootDamage;
        ShootAreaDamage = other.ShootAreaDamage;
        ShootRate = other.ShootRate;
    }
}
