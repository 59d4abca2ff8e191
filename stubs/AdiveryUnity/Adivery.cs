// Stand-in for the Adivery ad SDK: the static placement API. Every ad fills and is watched to the end
// unless a test sets Next.
using System.Collections.Generic;

namespace AdiveryUnity
{
    public static class Adivery
    {
        /// <summary>
        /// What the next ad does; it goes back to Watched once used (NoFill by the next load, the
        /// others by the next show). RewardedAd and NativeAd follow it too.
        /// </summary>
        public static AdOutcome Next = AdOutcome.Watched;

        static readonly List<AdiveryListener> _listeners = new List<AdiveryListener>();
        // Prepared placement -> whether it is a rewarded one.
        static readonly Dictionary<string, bool> _rewarded = new Dictionary<string, bool>();
        static readonly HashSet<string> _loaded = new HashSet<string>();

        public static void Configure(string appId)
        {
            // The stand-in serves its ads to any app id.
        }

        public static void AddListener(AdiveryListener listener)
        {
            _listeners.Add(listener);
        }

        public static void PrepareRewardedAd(string placementId)
        {
            _rewarded[placementId] = true;
            load(placementId);
        }

        public static void PrepareInterstitialAd(string placementId)
        {
            _rewarded[placementId] = false;
            load(placementId);
        }

        public static bool IsLoaded(string placementId)
        {
            return _loaded.Contains(placementId);
        }

        public static void Show(string placementId)
        {
            if (!_loaded.Remove(placementId))
            {
                error(placementId, "Ad is not loaded");
                return;
            }

            AdOutcome outcome = TakeShowOutcome();
            if (outcome == AdOutcome.ShowFails)
            {
                error(placementId, "Ad failed to show");
                return;
            }

            foreach (AdiveryListener listener in _listeners.ToArray())
                listener.RaiseClosed(placementId, _rewarded[placementId], outcome == AdOutcome.Watched);
            load(placementId);
        }

        static void load(string placementId)
        {
            if (TakeNoFill())
            {
                error(placementId, "No ad to fill");
                return;
            }

            _loaded.Add(placementId);
            foreach (AdiveryListener listener in _listeners.ToArray())
                listener.RaiseLoaded(placementId, _rewarded[placementId]);
        }

        static void error(string placementId, string reason)
        {
            foreach (AdiveryListener listener in _listeners.ToArray())
                listener.RaiseError(new AdiveryError(placementId, reason));
        }

        internal static bool TakeNoFill()
        {
            if (Next != AdOutcome.NoFill)
                return false;
            Next = AdOutcome.Watched;
            return true;
        }

        /// <summary>
        /// A pending NoFill is left for the next load.
        /// </summary>
        internal static AdOutcome TakeShowOutcome()
        {
            if (Next == AdOutcome.NoFill)
                return AdOutcome.Watched;
            AdOutcome outcome = Next;
            Next = AdOutcome.Watched;
            return outcome;
        }
    }
}
