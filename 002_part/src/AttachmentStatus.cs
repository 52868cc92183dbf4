/// <summary>
/// ActorMail.attachmentStatus of a mail whose attachments can be claimed.
/// </summary>
public enum AttachmentStatus
{
    REWARD = GameConstant.MAIL_ATTACHMENT_AVAILABLE
}
