/// <summary>
/// The build's channel settings (StreamingAssets/config.json): channel name and client version,
/// the SDK source, payment settings and every server address. Fields may be changed before the
/// game first talks to a server (GameService reads the addresses once).
/// </summary>
public class ChannelConfig
{
    public string name;
    public string version;
    public GameConfig.Source source = GameConfig.Source.UNIC;
    public string paymentGateway;
    public string[] paymentMethods = new string[0];

    public string userServer;
    public string mainServer;
    public string testServer;
    public string announceServer;
    public string resourceServer;
    public string trackingServer;
    public string battleLogServer;
    /// <summary>The game server's admin key (GameService.AddHero, AddArticle); set only in a test build's config, never shipped.</summary>
    public string adminKey;

    public ChannelConfig()
    {
    }
}
