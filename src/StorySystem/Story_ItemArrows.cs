/*
 * Scene-wide switch that shows or hides every item arrow object together through Instance.
 */
using UnityEngine;

namespace StorySystem
{
    public class Story_ItemArrows : MonoBehaviour
    {
        private static Story_ItemArrows _refrence;

        public static Story_ItemArrows Instance
        {
            get { return _refrence; }
        }

        [SerializeField]
        private GameObject[] _arrows;

        private void Awake()
        {
            // Each Awake overwrites it, so with several instances the last to wake wins.
            _refrence = this;
        }

        public void SetVisibily(bool visible)
        {
            for (int i = 0; i < _arrows.Length; i++)
            {
                _arrows[i].SetActive(visible);
            }
        }
    }
}
