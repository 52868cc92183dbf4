/*
 * Shows one mail passed in as view data: subject, body and, when its attachment status is
 * claimable or already claimed, its item and hero rewards. The view model splits the attachments
 * into an item list and a hero list. Each list is drawn through a pool of cells that starts with
 * the prefab's template cell and grows by cloning it. Claiming goes through the view model and
 * redraws the whole view from the mail it returns, so buttons, labels and ticks follow the new
 * status.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailDetailView : Dialog {
	public const string UI_RES_NAME = "MailDetailPanel";
	private List<MailAttachmenItem> _mailAttachmentItemList = new List<MailAttachmenItem>();
	private List<HeroHeadItem> _mailHeroList = new List<HeroHeadItem>();
	private UIButton _confirmButton;
	private UIButton _claimButton;
	private UIText _titleText;
	private UIText _contentText;
	private UIText _attachmentText;
	private GameObject _attachmentArticleLayout;
	private GameObject _attachmentHeroLayout;
	private GameObject _attachmentObj;
	/// <summary>
	/// Template cell for item rewards; it is also the first pooled entry, and its clones are
	/// parented to the item layout.
	/// </summary>
	private MailAttachmenItem _attachmentItem;
	private HeroHeadItem _mailHeroHead;
	private ActorMail _actorMail;
	private List<List<MailAwardVO>> _allAwards;
	private List<MailAwardVO> _mailArticleVOS;
	private List<MailAwardVO> _mailHeroVOS;
	private MainMailViewModel _viewModel;
	
	public override void Init(){
		base.Init();
		InitComponent();
		// The shared mail view model supplies the attachment split and the claim request.
		_viewModel = Game.ViewModelManager.mainMailViewModel;
	}
	
	private void InitComponent() {
		// Slots come by index from uiComponents: buttons 0 confirm and 1 claim; texts 0 to 2
		// title, body and attachment label; objs 0 to 4 item template, hero template, item layout,
		// hero layout and attachment block.
		_confirmButton = uiComponents.buttons[0] as UIButton;
		_claimButton = uiComponents.buttons[1] as UIButton;
		_titleText = uiComponents.texts[0] as UIText;
		_contentText = uiComponents.texts[1] as UIText;
		_attachmentText = uiComponents.texts[2] as UIText;
		_attachmentItem = uiComponents.objs[0].AddComponent<MailAttachmenItem>();
		_attachmentItem.Initialize();
		_mailAttachmentItemList.Add(_attachmentItem);
		_mailHeroHead = uiComponents.objs[1].AddComponent<HeroHeadItem>();
		_mailHeroHead.Initialize();
		_mailHeroList.Add(_mailHeroHead);
		_attachmentArticleLayout = uiComponents.objs[2];
		_attachmentHeroLayout = uiComponents.objs[3];
		_attachmentObj = uiComponents.objs[4];
		_confirmButton.buttonText.text = Game.LOC_TEXT ("BTN_01");
		_claimButton.buttonText.text = Game.LOC_TEXT ("BTN_45");
	}

	public override void OnEnter(){
		base.OnEnter();
		if (data != null) {
			_actorMail = data as ActorMail;
			RefreshDetailView();
		}
	}

	private void RefreshDetailView() {
		_titleText.text=_actorMail.mail.subject;
		_contentText.text=_actorMail.mail.content;
		// Both buttons are hidden first so that exactly one is turned back on below, chosen by the
		// status.
		_claimButton.gameObject.SetActive(false);
		_confirmButton.gameObject.SetActive(false);
		_attachmentObj.SetActive(true);
		_allAwards = _viewModel.GetMailAttachmentMailAwardVOS(_actorMail);
		if(_allAwards != null && _allAwards.Count > 0) {
			// Index 0 holds item rewards and index 1 hero rewards, so a non-empty result must
			// contain at least two lists.
			_mailArticleVOS = _allAwards[0];
			_mailHeroVOS = _allAwards[1];
		}
		// Only these two statuses show the attachment block; any other status shows just the
		// confirm button.
		if(_actorMail.attachmentStatus == (int)MailStatus.ReceiveAttachment || _actorMail.attachmentStatus == (int)MailStatus.AttachmentReceived) {
			RefreshAttachment();
			_attachmentObj.gameObject.SetActive(true);
		}
		else {
			_confirmButton.gameObject.SetActive(true);
			_attachmentObj.SetActive(false);
		} 
	}

	private void RefreshAttachment() {
		if(_mailArticleVOS != null && _mailArticleVOS.Count != 0) {
			_attachmentArticleLayout.gameObject.SetActive(true);
			CreateArticleAttachment(_actorMail.attachmentStatus);
		}else {
			_attachmentArticleLayout.gameObject.SetActive(false);
		}
		if(_mailHeroVOS != null && _mailHeroVOS.Count != 0) {
			_attachmentHeroLayout.gameObject.SetActive(true);
			CreateHeroAttachment(_actorMail.attachmentStatus);
		}else {
			_attachmentHeroLayout.gameObject.SetActive(false);;
		}
		if(_actorMail.attachmentStatus == (int)MailStatus.ReceiveAttachment) {
			_attachmentText.text = Game.LOC_TEXT ("MAIL_VIEW_04");
			_claimButton.gameObject.SetActive(true);
		}else if(_actorMail.attachmentStatus == (int)MailStatus.AttachmentReceived) {
			_attachmentText.text = Game.LOC_TEXT ("MAIL_VIEW_05");
			_confirmButton.gameObject.SetActive(true);
		}
	}

	private void CreateHeroAttachment(int status) {
		// Every pooled cell is hidden, then the first N are filled and shown, cloning the template
		// when the pool is short: 3 heroes with 1 pooled cell clones 2, and spare cells left from
		// a longer earlier mail stay hidden; the item version works the same way.
		for(int m = 0 ; m < _mailHeroList.Count ; m ++) {
			_mailHeroList[m].gameObject.SetActive(false);
		}
		for(int i = 0 ; i < _mailHeroVOS.Count ; i++) {
			if(i >= _mailHeroList.Count) {
				HeroHeadItem mailHeroHead = Object.Instantiate(_mailHeroHead,_attachmentHeroLayout.transform,false);
				mailHeroHead.Initialize();
				_mailHeroList.Add(mailHeroHead);
			}
			_mailHeroList[i].UpdateHeroHeadInMail(_mailHeroVOS[i] ,status);
			_mailHeroList[i].gameObject.SetActive(true);
		}
	
	}

	private void CreateArticleAttachment(int status) {
		for(int m = 0 ; m < _mailAttachmentItemList.Count ; m ++) {
			_mailAttachmentItemList[m].gameObject.SetActive(false);
		}
		for(int i = 0 ; i < _mailArticleVOS.Count ; i++) {
			if(i >= _mailAttachmentItemList.Count) {
				MailAttachmenItem mailAttachmentItem = Object.Instantiate(_attachmentItem,_attachmentArticleLayout.transform,false);
				mailAttachmentItem.Initialize();
				_mailAttachmentItemList.Add(mailAttachmentItem);
			}
			_mailAttachmentItemList[i].UpdateItem(_mailArticleVOS[i],status);
			_mailAttachmentItemList[i].gameObject.SetActive(true);
		}
	}

	public override void OnExit()
	{
		base.OnExit();
		GameUtil.CleanHeroHeadWeaponSprites(gameObject);
	}

	public override void AddListener() {
		base.AddListener();
		UIEventTrigger.Get (_confirmButton).onClick=OnClickConfirm;
		UIEventTrigger.Get (_claimButton).onClick=OnClickClaimButton;
	}
	
	public override void RemoveListener() {
		base.RemoveListener();
	}

	private void OnClickConfirm(GameObject go) {
		Close();
	}

	private void OnClickClaimButton(GameObject go) {
		_viewModel.PickAttachment(_actorMail.mail.id, (actorMail) => {
			// The returned mail replaces the current one before redrawing, so the redraw reflects
			// its status.
			_actorMail = actorMail;
			RefreshDetailView();
		});
	}
}
