using UnityEngine;

namespace StorySystem
{
    /// <summary>
    /// Pause page; time stops while it is shown.
    /// </summary>
    public class Story_Pause : MonoBehaviour
    {
        [SerializeField]
        private GameObject _obj;

        public void Active()
        {
            _obj.SetActive(true);
            Time.timeScale = 0;
        }

        public void Deactive()
        {
            _obj.SetActive(false);
            Time.timeScale = 1;
        }
    }
}
