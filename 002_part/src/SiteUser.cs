/// <summary>
/// Account record that Unic's static Login and Register pass to their handlers on success.
/// </summary>
public class SiteUser
{
	public long id { get; set; }

	public string username { get; set; }

	public string email { get; set; }

	public string sessionId { get; set; }

	public bool guest { get; set; }

	public string userid { get; set; }
}
