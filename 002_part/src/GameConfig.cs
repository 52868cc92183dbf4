using System.IO;
using UnityEngine;

/// <summary>
/// Build configuration: Channel is read from StreamingAssets/config.json on first use.
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// Which SDK pair the channel uses (SDKFactory); sent to the master server as a number.
    /// </summary>
    public enum Source
    {
        UNIC,
        BRALEZA
    }

    private static ChannelConfig _channel;

    public static ChannelConfig Channel
    {
        get
        {
            if (_channel == null)
            {
                _channel = JSON.Decode<ChannelConfig>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "config.json")));
            }
            return _channel;
        }
    }
}
