using System.Collections.Generic;

/// <summary>
/// A mail: subject, text, when it was sent (server ms) and what it carries.
/// </summary>
public class Mail
{
    public long id { get; set; }
    public string subject { get; set; }
    public string content { get; set; }
    public long sendTime { get; set; }
    public List<Acquisition> attachments { get; set; }

    public Mail()
    {
    }
}
