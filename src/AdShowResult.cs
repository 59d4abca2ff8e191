/// <summary>
/// Outcomes an ad show reports: shown, cancelled, failed, over limit, installed.
/// </summary>
public enum AdShowResult
{
    Showed, CancelledByUser, Failed, ReachLimit, Installed
}
