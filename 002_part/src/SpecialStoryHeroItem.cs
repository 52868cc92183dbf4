/*
 * A reusable table cell for one special chapter. InitComponent binds its texts and images, sets a
 * fixed background and installs a click handler. The handler removes all views and opens
 * SpecialStoryHeroView for the chapter id. UpdateItem stores the chapter and fills the title, name
 * and hero image. The click reads specialChapterVO when it fires, so it follows whatever
 * UpdateItem set last.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialStoryHeroItem : TableViewCell 
{
	public UIComponents uiComponents;
	public UIText titleText;
	public UIText nameText;
	public UIText endTimeText;
	public Image bg;
	public Image heroImage;
	public SpecialChapterVO specialChapterVO;

	public void InitComponent(){
		uiComponents = GetComponent<UIComponents>();
		titleText = uiComponents.texts[0] as UIText;
		nameText = uiComponents.texts[1] as UIText;
		bg = uiComponents.images[0];
		heroImage = uiComponents.images[1];
		UIUtils.SetSprite (bg, "special_item_bg_1");
		UIEventTriggerInScrollRect.Get (this).onClick = (GameObject go) => {
			Game.ViewManager.RemoveAllView();
			Game.ViewManager.ShowView<SpecialStoryHeroView>(StoryVO.Initialize(specialChapterVO.chapterId));
		};
	}

	public void UpdateItem(SpecialChapterVO specialChapterVO){
		this.specialChapterVO = specialChapterVO;
		titleText.text = specialChapterVO.title;
		nameText.text = specialChapterVO.chapterName;
		UIUtils.SetOnceSprite (heroImage, specialChapterVO.imageName);
	}

	void RefreshTime(){
		RefreshTimeItem ();
		TickUtil.TickPerSecond (RefreshTimeItem);
	}

	/// <summary>
	/// Remaining time is endTime minus server time in milliseconds; with endTime 5000 and server
	/// time 6000 it is -1000. That is clamped to 0 and the actor is notified that special chapters
	/// changed.
	/// </summary>
	void RefreshTimeItem(){
		long countdown = 0;
		countdown = specialChapterVO.endTime - TimeUtil.ServerMilliseconds;
		if (countdown <= 0) {
			countdown = 0;
			GameData.actor.Notify ("ACTOR_SPECIAL_CHAPTER_CHANGED", null);
		}
		string time = TimeUtil.FormatCountdown (countdown);
		endTimeText.text = Game.LOC_TEXT ("SPECIAL_STORY_TEXT_02", time);
	}

	public void Clean()
	{
		UIUtils.SetLucidSprite (heroImage);
	}
}
