using System.Collections.Generic;

/// <summary>
/// The tile highlights of the battle grid (TileMap): ranges per role, swap spots and the attacker
/// base.
/// </summary>
public interface ITileMap
{
    void CreateTiles(int width, int height);

    void ShowSwapRange();

    int FindSwapTile(Vector5 tp);

    void CancelSwapRange();

    void UpdateRange(SpriteComponent selectRole, Range vo, Dictionary<string, SpriteComponent> roles);

    void ShowRange(SpriteComponent role);

    void ShowTargetTiles(SpriteComponent role);

    void ShowAttackerTile(Vector5 tp);

    void HideTiles();

    int GetTileType(SpriteComponent role, Vector5 tp);

    void SetAttackerBase(List<Vector5> attackerBase);

    void ShowAttackerBaseTiles();
}
