/// <summary>
/// The battle's rules.
/// </summary>
public class ClassicGameplay
{
    public static readonly ClassicGameplay Instance = new ClassicGameplay();

    // The battle is against a boss, which walks straight to its destination.
    public bool BossModeActive;
}
