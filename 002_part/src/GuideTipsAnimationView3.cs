/*
 * Shows a guide tip panel with a localized label and three images. Init binds the fields, so it
 * must run before OnEnter. OnEnter loads a sprite onto each image, and OnExit releases them, so
 * the textures are held only while the panel is open.
 */
using UnityEngine.UI;

public class GuideTipsAnimationView3 : BaseView
{

	public const string UI_RES_NAME = "GuideTipAnimationPanel3";

	private UnityEngine.UI.Image _maskImg;
	private Image _pathImg;
	private Image _handImg;
	private Text _tipText;

	public GuideTipsAnimationView3 ()
	{
	}

	public override void Init ()
	{
		base.Init ();
		this.InitComponent ();
		this.InitStaticalLabels ();
	}

	private void InitComponent ()
	{
		// Slots are bound by their position in the panel's component lists, so reordering them in
		// the prefab changes which image gets which sprite.
		this._maskImg = this.uiComponents.images [0];
		this._pathImg = this.uiComponents.images [1];
		this._handImg = this.uiComponents.images [2];
		this._tipText = this.uiComponents.texts [0];
	}

	private void InitStaticalLabels ()
	{
		this._tipText.text = Game.LOC_TEXT ("GUIDE_TEXT_05");
	}


	public override void OnEnter ()
	{
		base.OnEnter ();

		textureFactory.SpriteFactory.SetSprite (this._maskImg, "hand_zz2");
		textureFactory.SpriteFactory.SetSprite (this._pathImg, "guide_path");
		textureFactory.SpriteFactory.SetSprite (this._handImg, "hand");
	}

	public override void OnExit ()
	{
		base.OnExit ();

		UIUtils.SetLucidSprite (this._maskImg);
		UIUtils.SetLucidSprite (this._pathImg);
		UIUtils.SetLucidSprite (this._handImg);
	}
}
