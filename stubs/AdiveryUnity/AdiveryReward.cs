// Stand-in for the Adivery ad SDK: how a rewarded ad ended.
namespace AdiveryUnity
{
    public class AdiveryReward
    {
        public bool IsRewarded { get; }

        internal AdiveryReward(bool isRewarded)
        {
            IsRewarded = isRewarded;
        }
    }
}
