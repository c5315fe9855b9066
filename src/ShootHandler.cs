/// <summary>
/// A unit's weapon: it shoots at ShootTarget.
/// </summary>
public class ShootHandler
{
    public Unit ShootTarget;
}
