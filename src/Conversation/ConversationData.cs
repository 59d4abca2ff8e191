/*
 * A conversation's lines, kept as an asset and shown in order.
 */
using UnityEngine;

namespace Conversation
{
    [CreateAssetMenu(menuName = "Conversation")]
    public class ConversationData : ScriptableObject
    {
        public string[] Lines;
    }
}
