// Stand-in for the Adivery ad SDK: a native-ad placement object with a placeholder headline and a
// blank icon.
using System;
using UnityEngine;

namespace AdiveryUnity
{
    public class NativeAd
    {
        readonly string _placementId;
        bool _loaded;

        public event EventHandler OnAdLoaded;
        public event EventHandler<string> OnError;

        /// <summary>
        /// Clicks recorded on the loaded ad.
        /// </summary>
        public int Clicks { get; private set; }

        public NativeAd(string placementId)
        {
            _placementId = placementId;
        }

        public void LoadAd()
        {
            if (Adivery.TakeNoFill())
            {
                OnError?.Invoke(this, "No ad to fill");
                return;
            }

            _loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public string GetHeadline()
        {
            return _loaded ? "Ad " + _placementId : null;
        }

        public Texture2D GetIconTexture2D()
        {
            return _loaded ? new Texture2D(64, 64) : null;
        }

        public void RecordClick()
        {
            if (_loaded)
                Clicks++;
        }
    }
}
