/*
 * Adapts the Adivery SDK's static interstitial and rewarded API to InterestialAdSystemBase. Start
 * configures the SDK, registers one AdiveryListener whose events set or clear the two availability
 * flags, and prepares both placements. ShowAd picks the forced or the rewarded placement, confirms
 * it with Adivery.IsLoaded, keeps the callback and shows the ad. The matching closed event then
 * reports the result once and clears the callback.
 */
using AdiveryUnity;
using System;
using UnityEngine;

public class NewAdiveryHelper : InterestialAdSystemBase
{
    public string AppId;
    public string RewardAd_ID, Force_ID;
    bool isAvailble_reward, isAvailble_force;

    AdiveryListener listenerInterstitial;

    Action<AdShowResult, string> _done;
    void Start()
    {
        Debug.Log("adivery base start...");

        Adivery.Configure(AppId);



        listenerInterstitial = new AdiveryListener();
        listenerInterstitial.OnError += OnError;
        listenerInterstitial.OnInterstitialAdLoaded += OnInterstitialAdLoaded;
        listenerInterstitial.OnInterstitialAdClosed += ListenerInterstitial_OnInterstitialAdClosed;

        listenerInterstitial.OnRewardedAdLoaded += OnRewardedLoaded;

        listenerInterstitial.OnRewardedAdClosed += OnRewardedClosed;

        Adivery.AddListener(listenerInterstitial);

        Adivery.PrepareRewardedAd(RewardAd_ID);

        Adivery.PrepareInterstitialAd(Force_ID);

    }

    private void ListenerInterstitial_OnInterstitialAdClosed(object sender, string e)
    {
        // Interstitial closes always report Showed, unlike rewarded closes, whose result depends
        // on reward.IsRewarded.
        _done?.Invoke( AdShowResult.Showed, "");
        _done = null;
    }

    public void OnInterstitialAdLoaded(object caller, string placementId)
    {
        isAvailble_force = true;
    }
    public void OnError(object caller, AdiveryError error)
    {
        // Errors are matched to a placement by ID; an error for any other placement is only
        // logged.
        if (error.PlacementId == RewardAd_ID)
            isAvailble_reward = false;
        else if (error.PlacementId == Force_ID)
            isAvailble_force = false;
        Debug.Log("placement: " + error.PlacementId + " error: " + error.Reason);
    }


    public void OnRewardedLoaded(object caller, string placementId)
    {
        isAvailble_reward = true;
    }
    public void OnRewardedClosed(object caller, AdiveryReward reward)
    {
        if (reward.IsRewarded)
            _done?.Invoke(AdShowResult.Showed, "");
        else
        {
            _done?.Invoke(AdShowResult.CancelledByUser, "");
        }
        _done = null;
    }





    public override bool IsRewardAdAvailable
    {
        get
        {
            return isAvailble_reward;
        }
    }

    public override bool IsAdAvailable
    {
        get
        {
            // ShowAd does not clear these cached flags, so the IsLoaded check in ShowAd decides
            // whether an ad is actually shown.
            return isAvailble_force || isAvailble_reward;
        }
    }

    public override void ShowAd(Action<AdShowResult, string> done, bool isForce = false)
    {
        if (IsAdAvailable)
        {
            if (isForce)
            {
                if (Adivery.IsLoaded(Force_ID))
                {
                    // _done is stored only when an ad is shown; on the failure paths the caller's
                    // done is called directly and any pending callback stays.
                    _done = done;
                    Adivery.Show(Force_ID);
                }
                else
                {
                    done?.Invoke(AdShowResult.Failed, "");
                }
            }
            else
            {
                if (Adivery.IsLoaded(RewardAd_ID))
                {
                    _done = done;
                    Adivery.Show(RewardAd_ID);
                }
                else
                {
                    done?.Invoke(AdShowResult.Failed, "");
                }

            }
        }
        else
            done?.Invoke(AdShowResult.Failed, "");
    }
}
