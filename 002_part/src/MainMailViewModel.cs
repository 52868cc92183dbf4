using System;
using System.Collections.Generic;

/// <summary>
/// Mail box data: every mail and its two pages (page 0 the mails that carry attachments, page 1
/// the others, newest first), and the mail commands (open, pick one, pick all).
/// </summary>
public class MainMailViewModel : ViewModel
{
    public MainMailViewModel()
    {

    }

    public event Action RefreshMailView;

    public List<ActorMail> actorMails = new List<ActorMail>();

    /// <summary>
    /// Always the same outer list (MainMailView keeps it); the pages are rebuilt inside it.
    /// </summary>
    public List<List<ActorMail>> actorMailGroups = new List<List<ActorMail>>();

    public void OpenMainMail()
    {
        HUDView.Show();
        GameService.MailBox((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<List<ActorMail>> result = response.message as Result<List<ActorMail>>;
                actorMails = result.result;
                GroupMails();
                Game.ViewManager.ShowView<MainMailView>();
            }
        });
    }

    /// <summary>
    /// Marks a mail read on the server and calls back with the read mail.
    /// </summary>
    public void OpenMail(long mailId, Action<ActorMail> callback)
    {
        SendMailCommand(handler => GameService.OpenMail(mailId, handler), callback);
    }

    /// <summary>
    /// Every attachment still to be claimed, over all mails.
    /// </summary>
    public List<MailAwardVO> GetAllAttachmentAwards()
    {
        List<MailAwardVO> awards = new List<MailAwardVO>();
        foreach (ActorMail actorMail in actorMails)
        {
            if (actorMail.attachmentStatus == GameConstant.MAIL_ATTACHMENT_AVAILABLE && actorMail.mail.attachments != null)
            {
                actorMail.mail.attachments.ForEach(acquisition => awards.Add(MailAwardVO.Initialize(acquisition)));
            }
        }
        return awards;
    }

    public void PickAllAttachments(Action callback)
    {
        HUDView.Show();
        GameService.PickAllAttachments((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<List<ActorMail>> result = response.message as Result<List<ActorMail>>;
                MailChanged(result.result);
                callback();
            }
        });
    }

    /// <summary>
    /// The attachments of a mail as [articles and currencies, heroes].
    /// </summary>
    public List<List<MailAwardVO>> GetMailAttachmentMailAwardVOS(ActorMail mail)
    {
        List<MailAwardVO> articles = new List<MailAwardVO>();
        List<MailAwardVO> heroes = new List<MailAwardVO>();
        if (mail.mail.attachments != null)
        {
            foreach (Acquisition acquisition in mail.mail.attachments)
            {
                MailAwardVO vo = MailAwardVO.Initialize(acquisition);
                if (vo.heroHeadVO != null)
                    heroes.Add(vo);
                else
                    articles.Add(vo);
            }
        }
        return new List<List<MailAwardVO>> { articles, heroes };
    }

    public void PickAttachment(long mailId, Action<ActorMail> callback)
    {
        SendMailCommand(handler => GameService.PickAttachment(mailId, handler), callback);
    }

    /// <summary>
    /// Sends a command on one mail; the answer is that mail, put in place before the callback.
    /// </summary>
    private void SendMailCommand(Action<ServiceResponseHandler> send, Action<ActorMail> callback)
    {
        HUDView.Show();
        send((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<ActorMail> result = response.message as Result<ActorMail>;
                MailChanged(new List<ActorMail> { result.result });
                callback(result.result);
            }
        });
    }

    /// <summary>
    /// Puts the server's copies in place of the mails with the same id, regroups, and tells the
    /// mail view (the main city's red point hears of the changed mails from Result.Apply).
    /// </summary>
    private void MailChanged(List<ActorMail> mails)
    {
        foreach (ActorMail mail in mails)
        {
            int index = actorMails.FindIndex(m => m.mail.id == mail.mail.id);
            if (index >= 0)
                actorMails[index] = mail;
            else
                actorMails.Add(mail);
        }
        GroupMails();
        if (RefreshMailView != null)
            RefreshMailView();
    }

    private void GroupMails()
    {
        List<ActorMail> withAttachments = actorMails.FindAll(m => m.attachmentStatus != GameConstant.MAIL_ATTACHMENT_NON);
        List<ActorMail> others = actorMails.FindAll(m => m.attachmentStatus == GameConstant.MAIL_ATTACHMENT_NON);
        withAttachments.Sort((a, b) => b.mail.sendTime.CompareTo(a.mail.sendTime));
        others.Sort((a, b) => b.mail.sendTime.CompareTo(a.mail.sendTime));
        actorMailGroups.Clear();
        actorMailGroups.Add(withAttachments);
        actorMailGroups.Add(others);
    }
}
