/// <summary>
/// A shell fired along a path.
/// </summary>
public class Shell
{
    // The path a shell flies.
    public class ShellPathInfos
    {
    }
}
