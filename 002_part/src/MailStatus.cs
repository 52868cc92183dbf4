/// <summary>
/// ActorMail.attachmentStatus values (GameConstant.MAIL_ATTACHMENT_*).
/// </summary>
public enum MailStatus
{
    ReceiveAttachment = GameConstant.MAIL_ATTACHMENT_AVAILABLE,
    AttachmentReceived = GameConstant.MAIL_ATTACHMENT_PICKED
}
