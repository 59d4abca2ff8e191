using System;
using UnityEngine;
using UnityEngine.UI;

namespace Conversation
{
    /// <summary>
    /// Shows a conversation's lines one at a time; each tap moves on.
    /// </summary>
    public class ConversationSystem : MonoBehaviour
    {
        private static ConversationSystem _refrence;

        public static ConversationSystem Instance
        {
            get { return _refrence; }
        }

        [SerializeField]
        private GameObject _obj;
        [SerializeField]
        private Text _text;

        private ConversationData _data;
        private int _lineIndex;
        private Action<bool> _end;

        private void Awake()
        {
            _refrence = this;
            DontDestroyOnLoad(gameObject);
            _obj.SetActive(false);
        }

        /// <summary>
        /// Starting while another conversation runs replaces it, and the earlier callback is
        /// dropped without being called. Data with no lines ends at once.
        /// </summary>
        public void PlayConversation(ConversationData data, Action<bool> end)
        {
            _data = data;
            _end = end;
            _lineIndex = 0;
            _obj.SetActive(true);
            showLine();
        }

        public void OnClick()
        {
            // A tap after the end finds _data cleared and does nothing.
            if (_data == null)
                return;
            _lineIndex++;
            showLine();
        }

        void showLine()
        {
            if (_lineIndex < _data.Lines.Length)
            {
                _text.text = _data.Lines[_lineIndex];
                return;
            }

            // Cleared before the callback, so the callback may start another conversation.
            _obj.SetActive(false);
            _data = null;
            Action<bool> end = _end;
            _end = null;
            end?.Invoke(true);
        }
    }
}
