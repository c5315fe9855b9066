/// <summary>
/// Something a unit plays over a few frames.
/// </summary>
public abstract class UnitAnimation
{
    // Plays one frame; true once the animation is over.
    public abstract bool Update(Unit unit);
}
