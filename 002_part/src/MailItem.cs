using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the mail list: subject, an envelope that shows whether the mail was read and a
/// mark for attachments still to claim. A tap opens the mail (marking it read on the server the
/// first time) in MailDetailView.
/// uiComponents: texts[0] subject, texts[1] content preview, images[0] envelope icon,
/// objs[0] attachment mark.
/// </summary>
public class MailItem : TableViewCell
{
    public UIText subjectText;
    public UIText contentText;
    public Image mailIcon;
    public GameObject attachmentObj;
    public ActorMail actorMail;

    public void InitComponent()
    {
        UIComponents components = GetComponent<UIComponents>();
        subjectText = components.texts[0] as UIText;
        contentText = components.texts[1] as UIText;
        mailIcon = components.images[0];
        attachmentObj = components.objs[0];
        UIEventTriggerInScrollRect.Get(gameObject).onClick = OnClickMailItem;
    }

    public void UpdateMailItem(ActorMail mail)
    {
        actorMail = mail;
        subjectText.text = mail.mail.subject;
        contentText.text = mail.mail.content;
        UIUtils.SetSprite(mailIcon, mail.status == MailState.UNREAD ? "icon_mail_unread" : "icon_mail_read");
        attachmentObj.SetActive(mail.attachmentStatus == (int)MailStatus.ReceiveAttachment);
    }

    private void OnClickMailItem(GameObject go)
    {
        if (actorMail.status == MailState.UNREAD)
        {
            Game.ViewModelManager.mainMailViewModel.OpenMail(actorMail.mail.id, mail =>
            {
                Game.ViewManager.ShowView<MailDetailView>(mail);
            });
        }
        else
        {
            Game.ViewManager.ShowView<MailDetailView>(actorMail);
        }
    }
}
