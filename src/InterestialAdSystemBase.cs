/*
 * Common contract for the ad providers that InterestialAdManager drives: availability queries plus
 * a ShowAd that reports its result through a callback.
 */
using System;
using UnityEngine;



public abstract class InterestialAdSystemBase : MonoBehaviour
{
    public string systemName;

    public bool ManualEnabled = true;
    [HideInInspector]
    public bool systemEnabled = true;
    bool isAvailable;

    /// <summary>
    /// Enabled only when both the inspector switch and the manager's saved flag allow it.
    /// </summary>
    public bool IsEnabled { get { return ManualEnabled && systemEnabled; } }

    public abstract bool IsAdAvailable { get; }
    public abstract bool IsRewardAdAvailable { get; }

    public abstract void ShowAd(Action<AdShowResult, string> done, bool isForce = false);
}
