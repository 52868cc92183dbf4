/*
 * Keeps a grid of Tile objects and, for each selected role, a map from tile key to a tile type
 * code. UpdateRange builds that map from a Range and the roles on the board. ShowRange and
 * ShowTargetTiles paint tiles from it, and GetTileType lets callers query it. HideTiles resets
 * every tile, and the swap methods highlight the attacker base positions given to SetAttackerBase.
 * CreateTiles must run before any tile lookup, and UpdateRange must run before ShowTargetTiles or
 * GetTileType for a role.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SRF;
public class TileMap : CustomComponent, ITileMap
{
    private Dictionary<string, Tile> _tiles;
    private List<Vector5> _attackerBase;
    /// <summary>
    /// Role whose range is currently shown. ShowRange skips a repeat request for the same role, and
    /// HideTiles resets this value.
    /// </summary>
    private string _preSelectedRoleId = string.Empty;
    private string _preTargetRoleId = string.Empty;
    /// <summary>
    /// One tile type map per role id, replaced each time UpdateRange runs for that role.
    /// </summary>
    private readonly
        Dictionary<string, Dictionary<string, int>>
        _ranges =
            new Dictionary<string, Dictionary<string, int>>();

    protected override void InitComponent()
    {
    }

    public void CreateTiles(int width, int height)
    {
        _tiles = new Dictionary<string, Tile>();

        int left = 0;
        // Tiles are keyed "x_y"; for example, column 3 of row 1 is "3_1". A lookup by Vector5.key
        // finds a tile only if that key has the same form.
        for (int i = 0; i < height; i++)
        {
            for (; left < width; left++)
            {
                GameObject go = PrefabUtils.GetGameObject("Tile");
                go.transform.SetParent(transform, false);
                Vector2 position = CombatUtils.TilePointToLocalPoint(left, i);
                go.transform.localPosition = position;
                Tile tile = go.AddComponent<Tile>();
                tile.Initialize();
                // New tiles start hidden.
                tile.Hide();
                _tiles[left + "_" + i] = tile;
            }
            left = 0;
        }
    }

    /// <summary>
    /// 显示换位图块
    /// </summary>
    public void ShowSwapRange()
    {
        foreach (Vector5 tp in _attackerBase)
        {
            Tile tile = FindTile(tp);
            tile.ShowSwapTile();
        }
    }

    public int FindSwapTile(Vector5 tp)
    {
        // Index of the point in the attacker base list, or -1 when it is not there.
        return _attackerBase.FindIndex((Vector5 point) => { return point.EqualWith(tp); });
    }

    public void CancelSwapRange()
    {
        foreach (Vector5 tp in _attackerBase)
        {
            Tile tile = FindTile(tp);
            tile.Hide();
        }
    }

    public void UpdateRange(
        SpriteComponent selectRole,
        Range vo,
        Dictionary<string, SpriteComponent> roles)
    {
        _ranges[selectRole.id] = new Dictionary<string, int>();
        Dictionary<string, int> range = _ranges[selectRole.id];
        //0:unreachable 4:reachable 5:hittable 6:stuntable 7:hit 8:support
        //9:self 10:my reachable 11:enemy reachable 12:ex reachable
        vo.reachable.ForEach(
            (Vector5 point) => {
                range[point.key] = GameConstant.TILE_TYPE_REACHABLE;
            }
        );
        // Attackers use the attack area and others the danger area. Later writes win: reachable
        // first, then this area, then stunt, then reachableEx. So a point that is both reachable
        // and in the area ends up hittable.
        List<Vector5> area = selectRole.IsAttacker ? vo.attackArea : vo.dangerArea;
        if (area != null)
            area.ForEach((Vector5 point) => {
                range[point.key] = GameConstant.TILE_TYPE_HITTABLE;
            });
        if (vo.stuntArea != null)
            vo.stuntArea.ForEach((Vector5 point) => {
                range[point.key] = GameConstant.TILE_TYPE_SUPPORTABLE;
            });
        if (vo.reachableEx != null)
            vo.reachableEx.ForEach((Vector5 point) => {
                range[point.key] = GameConstant.TILE_TYPE_REACHABLEEX;
            });
        foreach (SpriteComponent role in roles.Values)
        {
            if (role == null)
            {
                continue;
            }
            // Each role's tile is reclassified. A role outside the range gets 11. On a hittable
            // tile only an enemy of the selected role becomes a hit target, and an ally stays
            // hittable. On a stunt tile any role becomes a support target, and a reachable tile
            // becomes 10. Reachable-ex tiles stay as they are.
            int val = !range.ContainsKey(role.tilePoint.key) ? 11 : range[role.tilePoint.key];
            switch (val)
            {
                case GameConstant.TILE_TYPE_HITTABLE:
                    if (role.teamType != selectRole.teamType) val = GameConstant.TILE_TYPE_HITTARGET;
                    break;
                case GameConstant.TILE_TYPE_SUPPORTABLE:
                    val = GameConstant.TILE_TYPE_SUPPORTTARGET;
                    break;
                case GameConstant.TILE_TYPE_REACHABLE:
                    val = 10;
                    break;
            }
            range[role.tilePoint.key] = val;
        }
        // Written last, so the selected role's own tile is always the owner type, whatever the
        // lists said.
        range[selectRole.tilePoint.key] = GameConstant.TILE_TYPE_OWNER;
    }

    public void ShowRange(SpriteComponent role)
    {
        if (_preSelectedRoleId == role.id)
        {
            return;
        }
        Dictionary<string, int> range;
        _ranges.TryGetValue(role.id, out range);
        // Nothing is shown for a role that has no map from UpdateRange.
        if (range == null)
        {
            return;
        }
        _preSelectedRoleId = role.id;
        // Only tiles in the map are repainted, and every key in the map must exist on the grid.
        // Other tiles keep their current look until HideTiles.
        foreach (KeyValuePair<string, int> kv in range)
        {
            Tile tile = _tiles[kv.Key];
            switch (kv.Value)
            {
                case GameConstant.TILE_TYPE_REACHABLE:
                    tile.ShowReachableTile();
                    break;
                case GameConstant.TILE_TYPE_OWNER:
                    tile.ShowReachableTile();
                    break;
                case 10:
                    tile.ShowReachableTile();
                    break;
                case GameConstant.TILE_TYPE_HITTABLE:
                    tile.ShowHittableTile();
                    break;
                case GameConstant.TILE_TYPE_HITTARGET:
                    tile.ShowHittableTile();
                    break;
                case GameConstant.TILE_TYPE_SUPPORTABLE:
                    tile.ShowStuntableTile();
                    break;
                case GameConstant.TILE_TYPE_REACHABLEEX:
                    // Reachable-ex tiles are drawn at half alpha here and at full alpha in
                    // ShowTargetTiles.
                    tile.ShowReachableExTile(0.5f);
                    break;
                case GameConstant.TILE_TYPE_SUPPORTTARGET:
                    tile.ShowStuntableTile();
                    break;
                default:
                    Log.Debug(string.Empty);
                    break;
            }
        }
    }

    public void ShowTargetTiles(SpriteComponent role)
    {
        if (_preTargetRoleId == role.id)
        {
            return;
        }
        _preTargetRoleId = role.id;
        // Unlike ShowRange, this reads the map with the indexer, so UpdateRange must have run for
        // the role. Target mode tracks its own last role.
        Dictionary<string, int> range = _ranges[role.id];
        foreach (KeyValuePair<string, int> kv in range)
        {
            Tile tile = _tiles[kv.Key];
            // Only reachable, hit target, support target and reachable-ex tiles change; every
            // other type falls to the default branch and keeps its look.
            switch (kv.Value)
            {
                case GameConstant.TILE_TYPE_REACHABLE:
                    tile.ShowAttackerTile();
                    break;
                case GameConstant.TILE_TYPE_HITTARGET:
                    tile.ShowDefenderTile();
                    break;
                case GameConstant.TILE_TYPE_SUPPORTTARGET:
                    tile.ShowSupportTile();
                    break;
                case GameConstant.TILE_TYPE_REACHABLEEX:
                    tile.ShowReachableExTile();
                    break;
                default:
                    Log.Debug(string.Empty);
                    break;
            }
        }
    }

    public void ShowAttackerTile(Vector5 tp)
    {
        FindTile(tp).ShowAttackerTile();
    }

    public void HideTiles()
    {
        // Nothing is reset unless ShowRange has set a selected role. Both remembered ids are
        // cleared so the next Show call repaints.
        if (_preSelectedRoleId == string.Empty)
        {
            return;
        }
        foreach (Tile tile in _tiles.Values)
        {
            tile.Hide();
        }
        _preSelectedRoleId = string.Empty;
        _preTargetRoleId = string.Empty;
    }

    public int GetTileType(SpriteComponent role, Vector5 tp)
    {
        Dictionary<string, int> range = _ranges[role.id];
        // Tiles that are absent from the role's map report TILE_TYPE_NULL.
        return !range.ContainsKey(tp.key) ? GameConstant.TILE_TYPE_NULL : range[tp.key];
    }

    private Tile FindTile(Vector5 tp)
    {
        // Returns null for a key outside the grid.
        return !_tiles.ContainsKey(tp.key) ? null : _tiles[tp.key];
    }

    public override void Clean()
    {
        // _attackerBase is the list passed to SetAttackerBase, not a copy, so the caller's list is
        // emptied too. CreateTiles must run again before tiles are used.
        _attackerBase.Clear();
        _tiles.Clear();
        _preSelectedRoleId = string.Empty;
        _preTargetRoleId = string.Empty;
        transform.DestroyChildren();
    }

    public void SetAttackerBase(List<Vector5> attackerBase)
    {
        // Stores the caller's list reference; later changes to that list show up in the swap
        // methods.
        _attackerBase = attackerBase;
    }

    public void ShowAttackerBaseTiles()
    {
        _attackerBase.ForEach((Vector5 point) => {
            Tile tile = FindTile(point);
            tile.ShowSwapTile();
        });
    }
}
