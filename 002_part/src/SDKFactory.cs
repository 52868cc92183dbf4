/*
 * Builds the game's single TPSDK on first access, pairing the account and payment SDKs chosen by
 * the configured channel source.
 */
using System;

public static class SDKFactory
{
    private static TPSDK _sdk;

    public static TPSDK SDK
    {
        get
        {
            // Once built, the instance is returned as is, so a later channel change does not swap
            // the SDKs.
            if (_sdk != null) return _sdk;
            switch (GameConfig.Channel.source)
            {
                case GameConfig.Source.UNIC:
                    _sdk = new TPSDK(new UnicAccount(), new UnicPayment());
                    break;
                case GameConfig.Source.BRALEZA:
                    _sdk = new TPSDK(new BralezaAccount(), new BralezaPayment());
                    break;
                default:
                    // Any channel source other than UNIC or BRALEZA throws on first access.
                    throw new Exception("channel source not found!");
            }
            return _sdk;
        }
    }
}
