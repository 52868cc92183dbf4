using UnityEngine.UI;

/// <summary>
/// This is a reusable outline piece placed at a grid point, where tiles meet, by a DangerTileVO.
/// </summary>
public class DangerTile : CustomComponent {

    private string _str;
    private int _key;
    private int _type;
    private Image _image;
    private string _spriteName;

    public DangerTile() {
    }

    protected override void InitComponent() {
        _image = transform.GetComponentInChildren<Image>();
    }

    public void UpdateSprite(DangerTileVO vo) {
        // The sprite is only loaded again when its name changes. Position and rotation are set on
        // every call.
        if (vo.spriteSource != _spriteName) {
            _spriteName = vo.spriteSource;
            UIUtils.SetSprite(_image, _spriteName, false, null);
        }
        transform.localPosition = CombatUtils.TilePointToDangerTilePoint(vo.position.x, vo.position.y);
        _image.transform.localEulerAngles = vo.angles;
    }

    /// <summary>
    /// The "empty" marker stops the transparent sprite from being set again when the tile is
    /// already blank.
    /// </summary>
    public void UpdateSprite() {
        if (_spriteName == "empty") {
            return;
        }
        _spriteName = "empty";
        UIUtils.SetLucidSprite(_image);
    }
}
