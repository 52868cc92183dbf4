/*
 * A table cell for one site of a special chapter. InitComponent binds the texts, images and weapon
 * icon group by index and installs a click handler. UpdateItem stores the SiteVO and refreshes the
 * background, stamina cost, enemy level, weapon icons, star icon and status markers. The click
 * reads siteVO when it fires, so it uses the last site set on this cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialStoryItem :TableViewCell
{
	public UIComponents uiComponents;
	public Image itemBG;
	public Image starImage;
	public Image tip;
	public Image complete;
	public UIText siteNameText;
	public UIText staminaCountText;
	public UIText levelText;

	public GameObject _weaponGroup;

	public SiteVO siteVO;

	public void InitComponent(){
		UIComponents components = GetComponent<UIComponents>();
		siteNameText = components.texts[0] as UIText;
		staminaCountText = components.texts[1] as UIText;
		levelText = components.texts[2] as UIText;
		itemBG = components.images[0];
		starImage = components.images[1];
		tip = components.images[2];
		complete = components.images[3];
		_weaponGroup = components.objs [0];
		// Any status above NOT_OPEN opens SiteDetailView with the site id; a lower status shows an
		// alert with a localized message and one button.
		UIEventTriggerInScrollRect.Get (gameObject).onClick = (GameObject go) => {
			if(siteVO.status > GameConstant.ACTOR_SITE_STATUS_NOT_OPEN)
				Game.ViewManager.ShowView<SiteDetailView>(siteVO.siteId);
			else
			{
				string message = Game.LOC_TEXT("SITE_TEXT_09");
				AlertView alert = Game.ViewManager.ShowView<AlertView>();
				alert.SetContent(message).SetBlueLabel(Game.LOC_TEXT("BTN_01"));
			}
		};
	}

	public void UpdateItem(SiteVO siteVO){
		this.siteVO = siteVO;
		siteNameText.text = siteVO.name;
		UpdateItemBG ();
		UpdateCostLabel ();
		UpdateEnemyLevelText ();
		UpdateEnemyWeapons ();
		UpdateEnemyStarIcon ();
		UpdateStatus ();
	}

	/// <summary>
	/// A difficulty of 3 gives "fb_item_bg_2_3", and a difficulty of 0 falls back to variant 1.
	/// </summary>
	void UpdateItemBG(){
		if (siteVO.diff != 0)
			UIUtils.SetTSSprite (itemBG, "fb_item_bg_2_" + siteVO.diff);
		else
			UIUtils.SetTSSprite (itemBG, "fb_item_bg_2_1");
	}

	void UpdateCostLabel(){
		staminaCountText.text = siteVO.costVo.amount.ToString ();
	}

	/// <summary>
	/// The level is capped for display: 55 shows as the prefix plus "40+", while 12 shows as the
	/// prefix plus "12".
	/// </summary>
	void UpdateEnemyLevelText(){
		if (siteVO.maxEnemyLevel > 40)
			levelText.text = Game.LOC_TEXT ("ROLE_ATTRIBUTE_LEVEL_1") + 40 + "+" ;
		else
			levelText.text = Game.LOC_TEXT ("ROLE_ATTRIBUTE_LEVEL_1") + siteVO.maxEnemyLevel;
	}

	/// <summary>
	/// Reuses the existing children in order and clones child 0 for each member beyond them, then
	/// hides the unused children. With 3 children, 1 member uses child 0 and hides 1 and 2, while 5
	/// members use 0 to 2 and add two clones. When there is at least one member, the group needs at
	/// least one child to clone, because GetChild(0) throws on an empty group.
	/// </summary>
	void UpdateEnemyWeapons(){
		int i = 0;
		int count = _weaponGroup.transform.childCount;
		siteVO.members.ForEach (delegate(MemberVO member) {
			string icon = member.weaponIcon;
			GameObject go = i >= count ? GameObject.Instantiate(_weaponGroup.transform.GetChild(0).gameObject , _weaponGroup.transform) : _weaponGroup.transform.GetChild(i).gameObject;
			go.SetActive(true);
			var image = go.GetComponent<Image>() ?? go.AddComponent<Image>();
			UIUtils.SetOnceSprite(image, icon);
			i ++;
		});
		while(i < count){
			GameObject go = _weaponGroup.transform.GetChild(i).gameObject;
			go.SetActive(false);
			i ++;
		}
	}

	void UpdateEnemyStarIcon(){
		UIUtils.SetSprite (starImage, "icon_star_" + siteVO.maxEnemyStar);
	}

	/// <summary>
	/// Both markers are cleared and the cell is reactivated first, because a reused cell may still
	/// be hidden from a NOT_OPEN site. Statuses other than the three listed show neither marker.
	/// </summary>
	void UpdateStatus(){
		tip.gameObject.SetActive (false);
		complete.gameObject.SetActive (false);
		gameObject.SetActive (true);
		if (siteVO.status == GameConstant.ACTOR_SITE_STATUS_OPEN) {
			tip.gameObject.SetActive(true);
		} else if (siteVO.status == GameConstant.ACTOR_SITE_STATUS_PASS) {
			complete.gameObject.SetActive(true);
		}else if (siteVO.status == GameConstant.ACTOR_SITE_STATUS_NOT_OPEN) {   // -1是封禁内容
			gameObject.SetActive(false);
		}
	}
}
