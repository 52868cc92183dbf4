/*
 * Configures the shared head panel for a chain challenge chapter. After the base setup the back
 * button and stamina container stay visible while the map button and second image are hidden, and
 * each refresh adds stamina to the actor name, crystal and arena count. Back clears all views and
 * shows the chain challenge view.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChainChallengeChapterTopView : StoryHeadView
{
	public const string UI_RES_NAME = "HeadPanel";

	public override void InitComponent()
	{
		base.InitComponent();
		_mapBtn.gameObject.SetActive(value: false);
		_bImage.gameObject.SetActive(value: false);
		_aImage.gameObject.SetActive(value: true);
		_bg_1.gameObject.SetActive(value: false);
		_bg_2.gameObject.SetActive(value: true);
		_staminaContainerObj.SetActive(value: true);
		_backBtn.gameObject.SetActive(value: true);
	}

	protected override void RefreshTopView()
	{
		RefreshActorName();
		RefreshCrystal();
		RefreshArenaCount();
		RefreshStamina();
	}

	protected override void OnBackBtnClick(GameObject go)
	{
		Game.ViewManager.RemoveAllView(null);
		Game.ViewManager.ShowView<ChainChallengeView>(null, false, true);
	}
}
