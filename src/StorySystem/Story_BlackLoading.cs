using System;
using UnityEngine;
using UnityEngine.UI;

namespace StorySystem
{
    /// <summary>
    /// Loading page with a text. MyGameObject is the page; this component's own object stays
    /// active so the delayed callback can run.
    /// </summary>
    public class Story_BlackLoading : MonoBehaviour
    {
        public GameObject MyGameObject;
        [SerializeField]
        private Text _text;

        private Action _onShown;

        public void Show(string text, Action onShown, float delay)
        {
            MyGameObject.SetActive(true);
            _text.text = text;
            _onShown = onShown;
            Invoke(nameof(shown), delay);
        }

        void shown()
        {
            Action onShown = _onShown;
            _onShown = null;
            onShown?.Invoke();
        }

        public void Hide(Action onHidden)
        {
            MyGameObject.SetActive(false);
            onHidden?.Invoke();
        }
    }
}
