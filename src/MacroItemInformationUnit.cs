/// <summary>
/// The macro map tile a squad comes from; -1 for none.
/// </summary>
public class MacroItemInformationUnit
{
    public int MacroTileIndex = -1;
}
