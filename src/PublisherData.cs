/*
 * Publisher details and the promo thresholds Game reads to decide when interstitial ads and the
 * rate-us prompt appear.
 */
using System;

[Serializable]
public class PublisherData
{
    #region Fields

    public string company;

    public string storeURL;

    public string privacyPolicyURL;

    /// <summary>
    /// Not created by default, so it must be assigned before Game's promo properties are read.
    /// </summary>
    public PublisherPromoData promoData;

    #endregion // Fields
}

/// <summary>
/// Class for storing multimedia promo data
/// </summary>
[Serializable]
public class PublisherPromoData
{
    public int playCountForGameOverInterstitialAd;

    public int sessionCountForInitialInterstitialAd;

    public int sessionCountForRateUs;
}
