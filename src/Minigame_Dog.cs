/*
 * Wraps a story minigame as an additive. Its static Instance is set in Awake and cleared in
 * OnDestroy, so other code can report the outcome through OnEnd. A win stops the music and plays a
 * conversation; shortly after it finishes, end closes the additive and records the success event,
 * the optional checkpoint and the story refresh. A loss ends the additive immediately.
 */
using UnityEngine;

public class Minigame_Dog : StoryAdditive.AdditiveBase
{
    private static Minigame_Dog _refrence;
    public static Minigame_Dog Instance => _refrence;

    [SerializeField] private Conversation.ConversationData _data;
    [SerializeField] private string SuccesEvent;
    [SerializeField] private bool ReachCheckPoint;
    [SerializeField] private bool RefreshEnv;
    [SerializeField] private AudioSource _music;

    private void Awake()
    {
        _refrence = this;
    }

    private void OnDestroy()
    {
        _refrence = null;
    }

    public override void Init()
    {
        base.Init();
    }
    public void OnEnd(bool result)
    {
        Debug.Log("OnEnd: " + result);
        if (result)
        {
            _music.Stop();
            Conversation.ConversationSystem.Instance.PlayConversation(_data, (r) =>
            {
                // The short delay lets the conversation callback return before the additive ends.
                Invoke("end", .1f);
            });
        }
        else
        {
            EndAdditive(result);
        }
    }

    void end() {
        EndAdditive(true);
        if (!GameEvents.EventManager.Instance.IsExistEvent(SuccesEvent))
        {
            GameEvents.EventManager.Instance.AddEvent(SuccesEvent);
        }
        if (ReachCheckPoint)
        {
            StoryData.Instance.ReachCheckPoint(false);
        }
        if (RefreshEnv)
        {
            MainManager.Instance.PlayStory();
        }
    }
}
