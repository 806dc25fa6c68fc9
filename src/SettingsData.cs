/*
 * Serializable container of remote settings: coin packs, starter pack, offers, SKUs, reward
 * amounts, ad identifiers and limits, push intervals and version numbers.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SettingsData
{
    /// <summary>
    /// Left out of serialization, so it is never filled from loaded data and must be set by code.
    /// </summary>
    [System.NonSerialized]
    public string hash;

    public List<CoinPackData> coinPacks;
    public StarterPackData starterPack;

    public GameOfferData gameOffer1;
    public GameOfferData gameOffer2;

    public string[] skus;
    public string facebookPageURL;
    public int offerFacebookCoins;
    public int offerGooglePlusCoins;
    public int offerVideoCoins;
    public string offerVideoAppId;
    public string offerRateURL;
    public int offerRateCoins;
    public int offerPlusOneCoins;

    public string analyticsPropertyID;
    public string admobPublisherID;
    public string admobBannerID;
    public string admobInterstitialID;
    public int interstitialsDailyLimit;
    public int interstitialsMinInterval;

    /// <summary>
    /// Also left out of serialization, so it is local only and never read from stored or downloaded
    /// data.
    /// </summary>
    [System.NonSerialized]
    public int localTimeStamp;

    public int localizationVersion;
    public string countryCode;

    public int pushIDInterval1;
    public int pushIDInterval2;
    public int pushIDInterval3;
    public int pushIDInterval5;

    public int versionCode;
}
