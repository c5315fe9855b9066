using System.Collections.Generic;

public static class DestructionHelper
{
    // The destruction of that area's tile in the list, or null.
    public static DestructionInfo GetDestructionInfo(List<DestructionInfo> destructions, int areaIndex, int tileIndex)
    {
        return destructions.Find(info => info.AreaIndex == areaIndex && info.TileIndex == tileIndex);
    }
}
