/// <summary>
/// Hands control back to the story flow by calling MainManager.PlayStory when OnEnd fires.
/// </summary>
public class C30 : UnityEngine.MonoBehaviour
{
    public void OnEnd()
    {
        MainManager.Instance.PlayStory();
    }
}
