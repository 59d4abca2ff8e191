/*
 * Plays the assigned conversation 0.5 s after Start with no completion callback.
 */
using Conversation;
using UnityEngine;
using UnityEngine.UI;

public class Story_ConversatonTest : MonoBehaviour
{
    [SerializeField] ConversationData testConversation;
    private void Start()
    {
        Invoke(nameof(playTest), 0.5f);
    }

    void playTest()
    {
        ConversationSystem.Instance.PlayConversation(testConversation, null);
    }
}
