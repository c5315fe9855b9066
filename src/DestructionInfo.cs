/// <summary>
/// A tile of an area whose item a raid destroyed, Count times; Replace is cleared when the stock
/// cannot refill it.
/// </summary>
public class DestructionInfo
{
    public int AreaIndex;
    public int TileIndex;
    public int Count;
    public bool Replace = true;
}
