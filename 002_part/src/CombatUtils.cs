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
    /// Danger outline pieces sit on grid points, where tiles meet: point (x,y) is the top-left
    /// corner of cell (x,y), e.g. (3,2) gives (270, -180).
    /// </summary>
    public static Vector3 TilePointToDangerTilePoint(int x, int y)
    {
        return new Vector3(x * TILE_SIZE, -y * TILE_SIZE, 0f);
    }
}
