// Stand-in for the Adivery ad SDK: what the next ad does (set by a test through Adivery.Next).
namespace AdiveryUnity
{
    public enum AdOutcome
    {
        Watched, Skipped, ShowFails, NoFill
    }
}
