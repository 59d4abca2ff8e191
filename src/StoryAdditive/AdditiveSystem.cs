using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace StoryAdditive
{
    /// <summary>
    /// Opens one scene additively and, when it ends, closes it and hands its result back once.
    /// </summary>
    public class AdditiveSystem : MonoBehaviour
    {
        private static AdditiveSystem _refrence;

        public static AdditiveSystem Instance
        {
            get { return _refrence; }
        }

        [SerializeField]
        private GameObject _obj;
        [SerializeField]
        private Text _text;

        private string _sceneName;
        private string _endText;
        private Action<bool> _end;

        private void Awake()
        {
            _refrence = this;
            DontDestroyOnLoad(gameObject);
            _obj.SetActive(false);
        }

        public void Show(string name, string endText, Action<bool> end)
        {
            _sceneName = name;
            _endText = endText;
            _end = end;
            SceneManager.LoadScene(name, LoadSceneMode.Additive);
        }

        /// <summary>
        /// The end text stays up for a second; the callback runs at once, before any scene load it
        /// triggers takes effect.
        /// </summary>
        public void End(bool result)
        {
            if (_sceneName == null)
                return;

            _obj.SetActive(true);
            _text.text = _endText;
            SceneManager.UnloadSceneAsync(_sceneName);
            _sceneName = null;

            Action<bool> end = _end;
            _end = null;
            end?.Invoke(result);
            Invoke(nameof(hidePage), 1f);
        }

        void hidePage()
        {
            _obj.SetActive(false);
        }
    }
}
