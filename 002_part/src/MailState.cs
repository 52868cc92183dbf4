/// <summary>
/// ActorMail.status of a mail not read yet.
/// </summary>
public static class MailState
{
    public const int UNREAD = GameConstant.MAIL_STATUS_UNREAD;
}
