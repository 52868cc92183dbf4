/// <summary>
/// A mail in the actor's mailbox: read state (GameConstant.MAIL_STATUS_*) and attachment state
/// (0 none, 1 can be claimed, 2 claimed).
/// </summary>
public class ActorMail
{
    public Mail mail { get; set; }
    public int status { get; set; }
    public int attachmentStatus { get; set; }

    public ActorMail()
    {
    }
}
