/*
 * Routes ad requests to an ordered list of ad systems, always using the first entry in adSystems
 * that is enabled and has an ad ready. A timing gate can block ads for TimeToShow seconds after
 * the last non-forced show, and AdTiming.Instance.CanPlay can refuse a request outright. Results
 * come back through _AdDone, which passes them to the caller and to OnAdCompleted. The number of
 * disabled systems is saved in PlayerPrefs and applied again in Start.
 */
using System;
using UnityEngine;

public class InterestialAdManager : MonoBehaviour
{
    private static InterestialAdManager _instance;
    public static InterestialAdManager Instance { get { return _instance; } }

    public event Action<AdShowResult, string> OnAdCompleted;
    public bool isTestMode = false;
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }


    public InterestialAdSystemBase[] adSystems;
    BitwiseFlag flags = new BitwiseFlag();
    public int TimeToShow = 300;

    System.Action<AdShowResult, string> doneMethod;

    bool inited;

    public bool TimingAd;
    float lastTime;

    bool currentAdIsForce;
    string currentAdPlace;

    public bool IsRewardAdAvailable
    {
        get
        {
            // With TimingAd on, ads stay unavailable until TimeToShow seconds after lastTime: an
            // ad shown at 100 s with a value of 300 allows the next one from 400 s.
            if (TimingAd && lastTime + TimeToShow > Time.time)
                return false;
            for (int i = 0; i < adSystems.Length; i++)
            {
                if (adSystems[i].IsEnabled && adSystems[i].IsRewardAdAvailable)
                    return true;
            }
            return false;
        }
    }


    public bool IsAdAvailable
    {
        get
        {
            if (TimingAd && lastTime + TimeToShow > Time.time)
                return false;
            for (int i = 0; i < adSystems.Length; i++)
            {
                if (adSystems[i].IsEnabled && adSystems[i].IsAdAvailable)
                    return true;
            }
            return false;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Starting at -TimeToShow opens the gate at time zero, since -300 + 300 is not greater
        // than 0.
        lastTime = -TimeToShow;
        _SetDisabledSystems(PlayerPrefs.GetInt("adsdisbled", 0));
    }

    public void SetDisabledSystems(int number)
    {
        PlayerPrefs.SetInt("adsdisbled", number);
        _SetDisabledSystems(number);
    }

    void _SetDisabledSystems(int number)
    {
        // Entry i is switched off whenever flags[i] is true for the saved number.
        BitwiseFlag flags = BitwiseFlag.FromInt(number);
        for (int i = 0; i < adSystems.Length; i++)
            adSystems[i].systemEnabled = !flags[i];
    }

    public bool IsAdOnRunning
    {
        get
        {
            // Kept in PlayerPrefs rather than a field, so the value outlives this object; it is
            // set true when a show starts and false in _AdDone.
            return PlayerPrefs.GetInt("IAOR") == 1;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("IAOR", 1);
            else
                PlayerPrefs.SetInt("IAOR", 0);
        }
    }

    public void ShowAd(Action<AdShowResult, string> doneMethod, string place, bool isForce = false)
    {
        if (!AdTiming.Instance.CanPlay())
        {
            if (doneMethod != null)
                doneMethod(AdShowResult.ReachLimit, "");
            return;
        }


        currentAdPlace = place;
        currentAdIsForce = isForce;
        if (IsAdAvailable)
        {
            for (int i = 0; i < adSystems.Length; i++)
            {
                if (adSystems[i].IsEnabled && adSystems[i].IsAdAvailable)
                {
                    // Forced ads do not restart the timing gate, but they are still blocked by it
                    // through IsAdAvailable.
                    if (!isForce)
                        lastTime = Time.time;
                    // Only one caller callback is held, so a new ShowAd before the last ad
                    // finishes replaces it.
                    this.doneMethod = doneMethod;
                    IsAdOnRunning = true;
                    adSystems[i].ShowAd(_AdDone, isForce);
                    return;
                }
            }
        }
        else
        {
            Debug.Log("Ad not available");
            if (doneMethod != null)
                doneMethod(AdShowResult.Failed, "");
        }
    }

    void _AdDone(AdShowResult result, string systemName)
    {
        IsAdOnRunning = false;
        if (doneMethod != null)
            doneMethod(result, systemName);
        if (OnAdCompleted != null)
            OnAdCompleted(result, systemName);
        // Only Installed and Showed count toward AdTiming's limit; failures and cancellations do
        // not.
        if(result == AdShowResult.Installed || result == AdShowResult.Showed)
        {
            AdTiming.Instance.AdPlayed();
        }
    }
}
