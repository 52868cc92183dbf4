/*
 * Draws the outlines of danger ranges by placing pooled outline pieces at the grid points where
 * tiles meet. Each refresh (toggling the map range, a unit click or new ranges) rebuilds _tileVos
 * from scratch. Tiles in range are turned into corner dots, and the dots are grouped by grid
 * point. The number and values of the corners at each point then choose a DangerTileVO. The
 * defending side's whole range is laid down first with type 1, then the selected units' ranges
 * with type 2, so unit pieces replace map pieces at shared points. Finally each visited point
 * either shows its piece or blanks an existing one.
 */
using System.Collections.Generic;
using System.Linq;
using SRF;
using UnityEngine;

public class DangerRange : CustomComponent {

    /// <summary>
    /// Piece descriptions for the current refresh, keyed by grid-point key; emptied at the start of
    /// every ShowMapRange.
    /// </summary>
    private readonly Dictionary<string, DangerTileVO> _tileVos = new Dictionary<string, DangerTileVO>();

    /// <summary>
    /// These are the four corners of a unit tile, listed counterclockwise from the bottom left.
    /// Each corner has its own value (0, 2, 4, 8), so adding up the values of the corners that meet
    /// at a grid point tells which corners are present.
    /// </summary>
    private readonly List<Dot> _dots = new List<Dot>() {
        Dot.Init(-0.5f, -0.5f, 0, 0),
        Dot.Init(-0.5f, 0.5f, 1, 2),
        Dot.Init(0.5f, 0.5f, 2, 4),
        Dot.Init(0.5f, -0.5f, 3, 8)
    };

    private GameObject _tileItem;

    /// <summary>
    /// Pool of instantiated DangerTile pieces by grid-point key; pieces are reused and blanked
    /// rather than destroyed, until Clean destroys them all.
    /// </summary>
    private Dictionary<string, DangerTile> _dangerRange;

    private bool _enableMapRange;

    private List<Range> _ranges;

    /// <summary>
    /// Ids of the units whose ranges are selected; each id is held at most once, because
    /// UpdateUnitRange removes an id that is clicked again.
    /// </summary>
    private List<string> _units;

    public DangerRange() {
    }

    protected override void InitComponent() {
        _tileItem = uiComponents.objs[1];
        _dangerRange = new Dictionary<string, DangerTile>();
        _units = new List<string>();
    }

    /// <summary>
    /// Returns the pooled piece for key, creating it from _tileItem under this transform on first
    /// use, so each key gets at most one piece.
    /// </summary>
    private DangerTile GetDangerTile(string key) {
        if (_dangerRange.ContainsKey(key)) {
            return _dangerRange[key];
        }
        DangerTile tile = Instantiate(_tileItem, transform, false).AddComponent<DangerTile>();
        tile.Initialize();
        _dangerRange[key] = tile;
        return tile;
    }

    public void UpdateMapRange() {
        // Each call flips the defending-side outline on or off and then redraws.
        _enableMapRange = !_enableMapRange;
        ShowMapRange();
    }

    private void ShowMapRange() {
        // Clearing first means a point left out of this pass is blanked by UpdateDangerRange
        // instead of keeping its old piece.
        _tileVos.Clear();
        if (_enableMapRange) {
            Dictionary<string, List<Dot>> mapOutline = InitMapOutLine();
            UpdateDangerTileList(mapOutline, 1);
        }
        Dictionary<string, List<Dot>> unitsOutline = InitUnitsOutLine();
        UpdateDangerTileList(unitsOutline, 2);

        UpdateDangerRange();
    }

    private void UpdateDangerRange() {
        // Only keys j_i with j from 0 to 11 and i from 0 to 15 are visited, so a _tileVos entry
        // under any other key is never drawn. A point without an entry is blanked only if a piece
        // was already made for it, and no new piece is created for it.
        for (int i = 0; i < 16; i++) {
            for (int j = 0; j < 12; j++) {
                string key = j + "_" + i;
                if (_tileVos.ContainsKey(key)) {
                    DangerTileVO tileVO = _tileVos[key];
                    DangerTile dangerTile = GetDangerTile(key);
                    dangerTile.UpdateSprite(tileVO);
                } else if (_dangerRange.ContainsKey(key)) {
                    DangerTile dangerTile = _dangerRange[key];
                    dangerTile.UpdateSprite();
                }
            }
        }
    }

    /// <summary>
    /// Clicking the same unit a second time removes it from the selection. Nothing happens until
    /// RefreshRange has supplied ranges.
    /// </summary>
    public void UpdateUnitRange(SpriteComponent role) {
        if (_ranges == null) {
            return;
        }
        // Find yields null when the id is not yet selected, so a first click adds the unit and a
        // second click removes it.
        string roleId = _units.Find(str => str == role.id);
        if (string.IsNullOrEmpty(roleId)) {
            roleId = role.id;
            _units.Add(roleId);
        } else {
            if (_dangerRange == null) {
                return;
            }
            _units.Remove(roleId);
        }
        ShowMapRange();
    }

    public void RefreshRange(List<Range> ranges) {
        _ranges = ranges;
        ShowMapRange();
    }

    private Dictionary<string, List<Dot>> InitMapOutLine() {
        var dangerRange = new Dictionary<string, Vector5>();
        // Only ranges of the defending team count. Writing by tp.key keeps one entry per tile even
        // when a tile is in both dangerArea and reachable, or in several ranges; a tile listed
        // twice would add its four corners twice and push grid points into the wrong case.
        if (_enableMapRange && _ranges != null) {
            _ranges.ForEach(range => {
                if (range.teamType != CombatConstant.COMBAT_TEAM_TYPE_DEFENSE) {
                    return;
                }
                var dangerArea = range.dangerArea;
                var reachable = range.reachable;
                dangerArea.ForEach(tp => {
                    dangerRange[tp.key] = tp;
                }); // 显示防守方所及范围
                reachable.ForEach(tp => {
                    dangerRange[tp.key] = tp;
                });  //显示防守方所及范围
            });
        }
        return GetOutline(dangerRange.Values.ToList());
    }

    private Dictionary<string, List<Dot>> InitUnitsOutLine() {
        var dangerRange = new Dictionary<string, Vector5>();
        if (_units.Count > 0) {
            _units.ForEach(id => {
                // A selected id with no matching range is skipped, but it stays selected.
                Range range = _ranges.Find(a => a.id == id);
                if (range == null) {
                    return;
                }
                var dangerArea = range.dangerArea;
                var reachable = range.reachable;
                dangerArea.ForEach(tp => {
                    dangerRange[tp.key] = tp;
                });
                reachable.ForEach(tp => {
                    dangerRange[tp.key] = tp;
                });
            });
        }
        return GetOutline(dangerRange.Values.ToList());
    }

    /// <summary>
    /// dots.Count is the number of in-range tiles touching this grid point, from one at an outer
    /// corner to four inside the area.
    /// </summary>
    private void UpdateDangerTileList(Dictionary<string, List<Dot>> outline, int type) {
        foreach (KeyValuePair<string, List<Dot>> item in outline) {
            List<Dot> dots = item.Value;
            switch (dots.Count) {
                case 1:
                    Dot single = dots[0];
                    // A lone corner uses sprite 1 rotated by its sn; for example, sn 2 gives 180
                    // degrees.
                    _tileVos[single.tp.key] = DangerTileVO.Initialize().UpdateTileSprite(single, single.even, type);
                    break;
                case 2:
                    // Two corners meet here, for example values 2 and 4 give even2 = 6.
                    int even2 = dots[0].even + dots[1].even;
                    dots.ForEach(dot => {
                        _tileVos[dot.tp.key] = DangerTileVO.Initialize().UpdateTileSprite2(dot, even2, type);
                    });
                    break;
                case 3:
                    // With three corners, each sum leaves out one corner of the total 14: 6 lacks
                    // 8, 10 lacks 4, 12 lacks 2 and 14 lacks 0. Any other sum adds nothing.
                    int even3 = dots[0].even + dots[1].even + dots[2].even;
                    switch (even3) {
                        case 6:
                            dots.ForEach(dot => {
                                _tileVos[dot.tp.key] = DangerTileVO.Initialize().UpdateTileSprite6(dot, even3, type);
                            });
                            break;
                        case 10:
                            dots.ForEach(dot => {
                                _tileVos[dot.tp.key] = DangerTileVO.Initialize().UpdateTileSprite5(dot, even3, type);
                            });
                            break;
                        case 12:
                            dots.ForEach(dot => {
                                _tileVos[dot.tp.key] = DangerTileVO.Initialize().UpdateTileSprite3(dot, even3, type);
                            });
                            break;
                        case 14:
                            dots.ForEach(dot => {
                                _tileVos[dot.tp.key] = DangerTileVO.Initialize().UpdateTileSprite7(dot, even3, type);
                            });
                            break;
                    }
                    break;
                case 4:
                    // A point inside the area updates an existing description in place instead of
                    // replacing it, so the same object is reused when the units pass reaches a
                    // point the map pass already set.
                    dots.ForEach(dot => {
                        string key = dot.tp.key;
                        if (_tileVos.ContainsKey(key)) {
                            _tileVos[key].UpdateTileSprite8(dot, dot.even, type);
                        } else {
                            _tileVos[key] = DangerTileVO.Initialize().UpdateTileSprite8(dot, dot.even, type);
                        }
                    });
                    break;
            }
        }
    }

    /// <summary>
    /// Expands every tile into its four corners and groups them by exact corner position. For
    /// example, tile (3, 5) gives corners at (2.5, 4.5), (2.5, 5.5), (3.5, 5.5) and (3.5, 4.5), and
    /// the neighbouring tile (4, 5) shares (3.5, 4.5) and (3.5, 5.5), so those two points get two
    /// dots each.
    /// </summary>
    private Dictionary<string, List<Dot>> GetOutline(List<Vector5> tps) {
        var dots = new Dictionary<string, List<Dot>>();
        tps.ForEach(tp => {
            foreach (Dot corner in _dots) {
                Dot dot = GetDot(tp, corner);
                string xy = ToXY(dot);
                if (!dots.ContainsKey(xy)) {
                    dots[xy] = new List<Dot>();
                }
                dots[xy].Add(dot);
            }
        });
        return dots;
    }

    private static string ToXY(Dot dot) {
        return dot.x + "_" + dot.y;
    }

    private static Dot GetDot(Vector5 tp, Dot corner) {
        // The corner's offset of plus or minus 0.5 puts the dot on the line between tiles. sn and
        // even are copied from the corner, so UpdateDangerTileList can tell which corner of its
        // tile the dot is.
        float tpX = tp.x + corner.x;
        float tpY = tp.y + corner.y;
        return Dot.Init(tpX, tpY, tp, corner.sn, corner.even);
    }

    public override void Clean() {
        // Resets the selection and the toggle and destroys all pooled pieces, so the next refresh
        // instantiates new ones. Ranges must be supplied again through RefreshRange before unit
        // clicks do anything.
        _enableMapRange = false;
        _ranges = null;
        _units.Clear();
        _tileVos.Clear();
        _dangerRange.Clear();
        transform.DestroyChildren();
    }
}
