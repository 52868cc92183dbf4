using UnityEngine;

/// <summary>
/// Grid cell to position on the battle map. Cell (0,0) is the top-left tile; x grows to the right
/// and y downwards, one tile is TILE_SIZE units wide.
/// </summary>
public static class CombatUtils
{
    public const float TILE_SIZE = 90f;

    /// <summary>
    /// Centre of the cell, e.g. (2,1) gives (225, -135).
    /// </summary>
    public static Vector2 TilePointToLocalPoint(int x, int y)
    {
        return new Vector2((x + 0.5f) * TILE_SIZE, -(y + 0.5f) * TILE_SIZE);
    }

    /// <summary>
    /// Danger outline pieces sit on the cell they outline, at the same centre as the tile.
    /// </summary>
    public static Vector3 TilePointToDangerTilePoint(int x, int y)
    {
        Vector2 point = TilePointToLocalPoint(x, y);
        return new Vector3(point.x, point.y, 0f);
    }
}
