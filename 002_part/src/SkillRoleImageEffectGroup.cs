/*
 * Briefly shows a role image effect, facing a given direction. The sprite is loaded only when the
 * name changes. Each show call makes the object visible and schedules it to hide after a delay of
 * 1, replacing any hide still pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillRoleImageEffectGroup : CustomComponent {
    private Image _img;
    private string _imgName;
    private RectTransform _rt;
    private long _timeoutId;

    protected override void InitComponent () {
        base.InitComponent ();
        // The image is expected at the first child's first child.
        _img = transform.GetChild (0).GetChild (0).GetComponent<Image> ();
        _rt = gameObject.GetComponent<RectTransform> ();
    }

    public void show (string imgName, float direction) {
        if (imgName != _imgName) {
            textureFactory.SpriteFactory.SetSprite (_img, imgName);
            _imgName = imgName;
        }
        // direction becomes the x scale. For example, -1 mirrors the effect horizontally, and 1
        // shows it as authored.
        _rt.localScale = new Vector3 (direction, 1, 1);
        gameObject.SetActive (true);
        // A new showing drops the hide still pending from the one before.
        Utils.ClearTimeout (_timeoutId);
        _timeoutId = Utils.SetTimeout (() => {
            gameObject.SetActive (false);
        }, 1);
    }
}
