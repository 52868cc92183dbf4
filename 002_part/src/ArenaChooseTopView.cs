/*
 * Configures the shared head panel for the arena selection screen. After the base setup it hides
 * the map button, the stamina container, the back button and the first background, and its refresh
 * updates only the actor name, crystal and arena count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaChooseTopView : StoryHeadView
{
	public const string UI_RES_NAME = "HeadPanel";

	public override void InitComponent()
	{
		base.InitComponent();
		_mapBtn.gameObject.SetActive(value: false);
		_bImage.gameObject.SetActive(value: true);
		_aImage.gameObject.SetActive(value: true);
		_bg_1.gameObject.SetActive(value: false);
		_bg_2.gameObject.SetActive(value: true);
		_staminaContainerObj.SetActive(value: false);
		_backBtn.gameObject.SetActive(value: false);
	}

	protected override void RefreshTopView()
	{
		RefreshActorName();
		RefreshCrystal();
		RefreshArenaCount();
	}

	protected override void OnBackBtnClick(GameObject go)
	{
		Game.ViewManager.OpenArenaMainView();
	}
}
