// Stand-in for the Adivery ad SDK: a rewarded-ad placement object. Loads fill and shown ads are
// watched to the end unless a test sets Adivery.Next.
using System;

namespace AdiveryUnity
{
    public class RewardedAd
    {
        readonly string _placementId;
        bool _loaded;

        public event EventHandler OnAdLoaded;
        public event EventHandler OnAdRewarded;
        public event EventHandler OnAdClosed;
        /// <summary>
        /// The argument is an error code: 0 nothing loaded, 1 the ad failed to show.
        /// </summary>
        public event EventHandler<int> OnAdShowFailed;

        public RewardedAd(string placementId)
        {
            _placementId = placementId;
        }

        /// <summary>
        /// A load that does not fill raises nothing.
        /// </summary>
        public void LoadAd()
        {
            if (_loaded || Adivery.TakeNoFill())
                return;
            _loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            if (!_loaded)
            {
                OnAdShowFailed?.Invoke(this, 0);
                return;
            }

            _loaded = false;
            AdOutcome outcome = Adivery.TakeShowOutcome();
            if (outcome == AdOutcome.ShowFails)
            {
                OnAdShowFailed?.Invoke(this, 1);
                return;
            }

            if (outcome == AdOutcome.Watched)
                OnAdRewarded?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
            LoadAd();
        }
    }
}
