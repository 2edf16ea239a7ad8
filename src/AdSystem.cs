/*
 * Wraps Google Mobile Ads for a bottom smart banner, an interstitial and a rewarded video. Init
 * creates the ads, subscribes to their events and starts the first loads. Each Show method either
 * shows a loaded ad at once or starts a load and parks the ad's Show as a one-shot action that the
 * loaded handler runs. Failed loads are retried after a short wait until the per-kind counter hits
 * its cap. Caller callbacks live in fields, so a later Show call replaces the callbacks of an
 * earlier one.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;

public class AdSystem : SingletonMonoBehaviour<AdSystem> {

    /// <summary>
    /// Both ad kinds share this cap; a load attempt whose count reaches 5 is not sent, and the
    /// count starts again.
    /// </summary>
    private const int MaxAdReloadAttempts = 5;
    /// <summary>
    /// Delay in seconds before every scheduled reload, whether it follows a failure, a close or a
    /// reward.
    /// </summary>
    private const float ReloadWaitingTime = 0.5f;

    private BannerView bannerView;

    private InterstitialAd interstitialAd;
    /// <summary>
    /// One-shot action run by the next loaded event and then cleared.
    /// </summary>
    private Action onInterstitialAdLoaded;
    private Action onInterstitialVideoClosed;
    /// <summary>
    /// Counts load calls since the last successful load. It is reset by a successful load or on
    /// reaching the cap.
    /// </summary>
    private int interstitialAdReloadAttempCount;

    private RewardBasedVideoAd rewardBasedVideoAd;
    private Action onRewardBasedVideoAdLoaded;
    private Action onRewardedVideoCompleted;
    private Action onRewardedVideoHidden;
    private int rewardBasedVideoReloadAttempCount;

    public void Init(string id) {

        // Init must run before any Show or Hide method, because those use the ad objects created
        // here.
        MobileAds.Initialize(id);

        //Banner
        bannerView = new BannerView(Config.Instance.adSystemAndroidBannerID, AdSize.SmartBanner, AdPosition.Bottom);

        //Interstitial
        interstitialAd = new InterstitialAd(Config.Instance.adSystemAndroidInterstitialID);
        interstitialAd.OnAdLoaded += OnInstertitialAdLoaded;
        interstitialAd.OnAdFailedToLoad += OnInstertitialAdFailedToLoad;
        interstitialAd.OnAdClosed += OnInterstitialAdClosed;

        LoadInterstitialAd();

        //Rewarded
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        rewardBasedVideoAd.OnAdLoaded += OnRewardBasedAdLoaded;
        rewardBasedVideoAd.OnAdFailedToLoad += OnRewardBasedAdFailedToLoad;
        rewardBasedVideoAd.OnAdRewarded += OnRewardBasedAdRewarded;
        rewardBasedVideoAd.OnAdClosed += OnRewardBasedAdClosed;

        LoadRewardedBasedAd();
    }

    /// <summary>
    /// Each call builds a new request and loads it into the BannerView made in Init. No separate
    /// Show call is made.
    /// </summary>
    public void ShowBanner() {

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void HideBanner() {
        // Init is the only place that creates bannerView, so after Destroy a new one comes only
        // from another Init.
        bannerView.Destroy();
    }

    public void ShowInterstitialVideo(Action onInterstitialVideoClosed = null) {

        // Stored before the branch, so it applies on both paths. It runs after the ad closes, or
        // when the load cap is reached.
        this.onInterstitialVideoClosed = onInterstitialVideoClosed;

        if (interstitialAd.IsLoaded()) {
            interstitialAd.Show();
        } else {

            LoadInterstitialAd();
            // A load that ends at the cap sends no request, so this parked Show waits for
            // whichever load succeeds next.
            this.onInterstitialAdLoaded = interstitialAd.Show;
        }
    }

    public void ShowRewardedVideo(Action onRewardedVideoCompleted, Action onRewardedVideoHidden = null) {

        this.onRewardedVideoCompleted = onRewardedVideoCompleted;
        this.onRewardedVideoHidden = onRewardedVideoHidden;

        if (rewardBasedVideoAd.IsLoaded()) {
            rewardBasedVideoAd.Show();
        } else {

            LoadRewardedBasedAd();
            onRewardBasedVideoAdLoaded = rewardBasedVideoAd.Show;
        }
    }

    private void LoadInterstitialAd() {

        // Failures in a row reach the cap after a few tries; the cap ends those retries and starts
        // the count again for the next request.
        interstitialAdReloadAttempCount++;

        if (interstitialAdReloadAttempCount >= MaxAdReloadAttempts) {

            interstitialAdReloadAttempCount = 0;
            // Running the closed routine lets a caller waiting in ShowInterstitialVideo carry on
            // without an ad.
            this.StartCoroutine(OnInterstitialVideoClosedRoutine());
            return;
        }

        AdRequest request;

        // The test device is added only when one is configured; a null or empty value gives a
        // plain request.
        if (string.IsNullOrEmpty(Config.Instance.adSystemTestDeviceID)) {
            request = new AdRequest.Builder().Build();
        } else {
            request = new AdRequest.Builder().AddTestDevice(Config.Instance.adSystemTestDeviceID).Build();
        }

        interstitialAd.LoadAd(request);
    }

    private void OnInstertitialAdLoaded(object sender, EventArgs args) {

        if (onInterstitialAdLoaded != null) {
            onInterstitialAdLoaded.Invoke();
        }

        // Cleared after the call, so a parked Show runs at most once.
        onInterstitialAdLoaded = null;

        // A success resets the counter, so later failures get the full number of retries again.
        interstitialAdReloadAttempCount = 0;
    }

    private void OnInstertitialAdFailedToLoad(object sender, EventArgs args) {

        Debug.LogWarning(args.ToString());
        // Each failure schedules another LoadInterstitialAd, which raises the counter, so this
        // chain stops at the cap.
        this.StartCoroutine(WaitForReloadRoutine(LoadInterstitialAd));
    }

    private void OnInterstitialAdClosed(object sender, EventArgs args) {

        this.StartCoroutine(OnInterstitialVideoClosedRoutine());
        // A new load is scheduled after close, so a later ShowInterstitialVideo can find an ad
        // already loaded.
        this.StartCoroutine(WaitForReloadRoutine(LoadInterstitialAd));
    }

    private void LoadRewardedBasedAd() {

        rewardBasedVideoReloadAttempCount++;

        // At the cap no request is sent and no callback runs, unlike the interstitial path; the
        // count starts again for the next request.
        if (rewardBasedVideoReloadAttempCount >= MaxAdReloadAttempts) {
            rewardBasedVideoReloadAttempCount = 0;
            return;
        }

        // The shared rewarded instance is fetched again before each request.
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;

        AdRequest request;

        if (string.IsNullOrEmpty(Config.Instance.adSystemTestDeviceID)) {
            request = new AdRequest.Builder().Build();
        } else {
            request = new AdRequest.Builder().AddTestDevice(Config.Instance.adSystemTestDeviceID).Build();
        }

        // Unlike the interstitial, the rewarded ad unit ID is passed with each load and not when
        // the ad is created.
        rewardBasedVideoAd.LoadAd(request, Config.Instance.adSystemAndroidRewardedID);
    }

    private void OnRewardBasedAdLoaded(object sender, EventArgs args) {

        if (onRewardBasedVideoAdLoaded != null) {
            onRewardBasedVideoAdLoaded.Invoke();
        }

        onRewardBasedVideoAdLoaded = null;

        rewardBasedVideoReloadAttempCount = 0;
    }

    private void OnRewardBasedAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {

        Debug.LogWarning(args.Message);
        this.StartCoroutine(WaitForReloadRoutine(LoadRewardedBasedAd));
    }

    private void OnRewardBasedAdRewarded(object sender, Reward args) {

        if (onRewardedVideoCompleted != null) {
            // The completed callback runs 0.1 seconds later through the routine, which checks the
            // field again when it runs.
            this.StartCoroutine(OnRewardedVideoCompletedRoutine());
        }

        // A reload is scheduled here and again when the ad closes, so one watched video can
        // schedule two loads.
        this.StartCoroutine(WaitForReloadRoutine(LoadRewardedBasedAd));
    }

    private void OnRewardBasedAdClosed(object sender, EventArgs args) {

        if (onRewardedVideoHidden != null) {
            // Runs at once, without the 0.1-second delay used for the completed callback.
            onRewardedVideoHidden.Invoke();
        }

        this.StartCoroutine(WaitForReloadRoutine(LoadRewardedBasedAd));
    }

    private IEnumerator WaitForReloadRoutine(Action reload) {

        yield return new WaitForSeconds(ReloadWaitingTime);

        reload.Invoke();
    }

    private IEnumerator OnInterstitialVideoClosedRoutine() {

        yield return new WaitForSeconds(0.1f);

        // The field is read after the delay, so a Show call made during the wait changes which
        // callback runs.
        if (onInterstitialVideoClosed != null) {
            onInterstitialVideoClosed.Invoke();
        }
    }

    private IEnumerator OnRewardedVideoCompletedRoutine() {

        yield return new WaitForSeconds(0.1f);

        if (onRewardedVideoCompleted != null) {
            onRewardedVideoCompleted.Invoke();
        }
    }
}
