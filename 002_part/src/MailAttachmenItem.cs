/*
 * Mail attachment cell that reuses ArticleItem's icon and amount display and adds a received
 * state: the received status shows the tick at half alpha, any other status hides it at full
 * alpha; amounts use grouped whole numbers, e.g. 12345 as "12,345".
 */
using UnityEngine;
using UnityEngine.UI;

public class MailAttachmenItem : ArticleItem {
	public Image tickImage;
	public CanvasGroup canvasGroup;
	public bool isHero;

	protected override void InitComponent () {
		base.InitComponent();
		tickImage = uiComponents.images[1];
		canvasGroup = uiComponents.objs[0].GetComponent<CanvasGroup>();
	}

	public void UpdateItem(MailAwardVO mailAwardVO , int status){
		if(status == (int)MailStatus.AttachmentReceived) {
			tickImage.gameObject.SetActive(true);
			canvasGroup.alpha = 0.5f;
		} else {
			tickImage.gameObject.SetActive(false);
			canvasGroup.alpha = 1;
		}
		UIUtils.SetSprite(articleImage, mailAwardVO.icon);
		amountText.text=mailAwardVO.amount.ToString("N0");
	}
}
