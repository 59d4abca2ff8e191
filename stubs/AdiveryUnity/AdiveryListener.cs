// Stand-in for the Adivery ad SDK: the listener of the static placement API.
using System;

namespace AdiveryUnity
{
    public class AdiveryListener
    {
        public event EventHandler<AdiveryError> OnError;
        public event EventHandler<string> OnInterstitialAdLoaded;
        public event EventHandler<string> OnInterstitialAdClosed;
        public event EventHandler<string> OnRewardedAdLoaded;
        public event EventHandler<AdiveryReward> OnRewardedAdClosed;

        internal void RaiseError(AdiveryError error)
        {
            OnError?.Invoke(this, error);
        }

        internal void RaiseLoaded(string placementId, bool rewarded)
        {
            if (rewarded)
                OnRewardedAdLoaded?.Invoke(this, placementId);
            else
                OnInterstitialAdLoaded?.Invoke(this, placementId);
        }

        internal void RaiseClosed(string placementId, bool rewarded, bool watched)
        {
            if (rewarded)
                OnRewardedAdClosed?.Invoke(this, new AdiveryReward(watched));
            else
                OnInterstitialAdClosed?.Invoke(this, placementId);
        }
    }
}
