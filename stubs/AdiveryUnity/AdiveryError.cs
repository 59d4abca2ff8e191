// Stand-in for the Adivery ad SDK: an ad error of a placement.
namespace AdiveryUnity
{
    public class AdiveryError
    {
        public string PlacementId { get; }
        public string Reason { get; }

        internal AdiveryError(string placementId, string reason)
        {
            PlacementId = placementId;
            Reason = reason;
        }
    }
}
