/*
 * Adapts two Adivery RewardedAd objects to InterestialAdSystemBase: one for the forced placement
 * Force_ID and one for the rewarded placement RewardAd_ID. Start configures the SDK, creates both
 * ads, hooks their events and starts loading. Load events and the availability getters set the
 * isAvailble flags, and ShowAd uses up one flag per show. Both ads share one _done callback, which
 * a close or show-failure event calls once with an empty system name and then clears.
 */
using AdiveryUnity;
using System;
using UnityEngine;

public class AdiveryHelper : InterestialAdSystemBase
{
    public string AppId;
    public string RewardAd_ID, Force_ID;
    bool isAvailble_reward, isAvailble_force;

    /// <summary>
    /// Both stay null until Start runs, and until then the getters report no ad instead of polling.
    /// </summary>
    RewardedAd interstitial, rewarded;

    /// <summary>
    /// Reading this has side effects: while the flag is false it polls IsLoaded, and when the ad is
    /// not ready it calls LoadAd again.
    /// </summary>
    override public bool IsRewardAdAvailable
    {
        get
        {
            if (!isAvailble_reward)
                if (rewarded != null)
                    if (rewarded.IsLoaded())
                        isAvailble_reward = true;
                    else
                        rewarded.LoadAd();
            return isAvailble_reward;
        }
    }
    override public bool IsAdAvailable
    {
        get
        {
            if (!isAvailble_reward)
                if (rewarded != null)
                    if (rewarded.IsLoaded())
                        isAvailble_reward = true;
                    else
                        rewarded.LoadAd();
            // The forced ad is polled the same way, so one read may request loads on both ads; the
            // result is true when either is ready.
            if (!isAvailble_force)
                if (interstitial != null)
                    if (interstitial.IsLoaded())
                        isAvailble_force = true;
                    else
                        interstitial.LoadAd();
            return isAvailble_force || isAvailble_reward;
        }
    }

    /// <summary>
    /// Set by the OnAdRewarded handlers and reset by every ShowAd, so a reward from an earlier ad
    /// cannot mark this one as Showed.
    /// </summary>
    bool isRewardGet;
    bool isInterstitialRewardGet;
    Action<AdShowResult, string> _done;

    void Start()
    {
        Adivery.Configure(AppId);


        interstitial = new RewardedAd(Force_ID);
        interstitial.OnAdLoaded += OnInterstitialAdLoaded;
        interstitial.OnAdClosed += OnInterstitialAdClosed;
        interstitial.OnAdRewarded += Interstitial_OnAdRewarded;
        interstitial.OnAdShowFailed += Interstitial_OnAdShowFailed;
        interstitial.LoadAd();

        rewarded = new RewardedAd(RewardAd_ID);
        rewarded.OnAdLoaded += OnRewardedAdLoaded;
        rewarded.OnAdRewarded += OnRewardedAdRewarded;
        rewarded.OnAdClosed += OnRewardedAdClosed;
        rewarded.OnAdShowFailed += Rewarded_OnAdShowFailed;
        rewarded.LoadAd();
    }

    private void Rewarded_OnAdShowFailed(object sender, int e)
    {
        
        if (_done != null)
        {
            _done(AdShowResult.Failed, "");
            _done = null;
        }
    }

    private void OnRewardedAdClosed(object sender, EventArgs e)
    {
        if (_done != null)
        {
            if (isRewardGet)
                _done(AdShowResult.Showed, "");
            else
                _done(AdShowResult.CancelledByUser, "");
            _done = null;
        }
    }

    private void OnRewardedAdRewarded(object sender, EventArgs e)
    {
        isRewardGet = true;
    }

    private void OnRewardedAdLoaded(object sender, EventArgs e)
    {
        isAvailble_reward = true;
    }

    private void Interstitial_OnAdRewarded(object sender, EventArgs e)
    {
        
        isInterstitialRewardGet = true;
    }

    /// <summary>
    /// Judged like OnRewardedAdClosed, because the forced placement is also a RewardedAd with its
    /// own rewarded event.
    /// </summary>
    private void OnInterstitialAdClosed(object sender, EventArgs e)
    {
        if (_done != null)
        {
            if (isInterstitialRewardGet)
                _done(AdShowResult.Showed, "");
            else
                _done(AdShowResult.CancelledByUser, "");
            _done = null;
        }

    }

    private void Interstitial_OnAdShowFailed(object sender, int e)
    {
        
        if (_done != null)
        {
            _done(AdShowResult.Failed, "");
            _done = null;
        }
    }

    private void OnInterstitialAdLoaded(object sender, EventArgs e)
    {
        isAvailble_force = true;
    }

    public override void ShowAd(Action<AdShowResult, string> done, bool isForce = false)
    {
        if (IsAdAvailable)
        {
            isRewardGet = false;
            isInterstitialRewardGet = false;
            _done = done;
            if (isForce)
            {
                // IsAdAvailable also passes when only the other kind is loaded. For example, with
                // isForce true and just the rewarded ad ready, this check finds the flag false and
                // reports Failed at once.
                if (isAvailble_force)
                {
                    // Clearing the flag before Show makes the next availability read poll IsLoaded
                    // again instead of reusing this ad.
                    isAvailble_force = false;
                    interstitial.Show();
                }
                else
                {
                    if (_done != null)
                        _done(AdShowResult.Failed, "");
                    _done = null;
                }

            }
            else
            {
                if (isAvailble_reward)
                {
                    isAvailble_reward = false;
                    rewarded.Show();
                }
                else
                {
                    if (_done != null)
                        _done(AdShowResult.Failed, "");
                    _done = null;
                }


            }
        }
        else
        {
            if (done != null)
                done(AdShowResult.Failed, "");
            done = null;
        }

    }
}
