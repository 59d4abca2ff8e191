/*
 * Shows or hides the rain drops object whenever Story_GamePlay raises OnChangeRain, staying
 * subscribed only while enabled. OnEnable runs before Start, so the drops begin hidden even after
 * subscribing. If no Story_GamePlay exists at enable time, no subscription is made.
 */
using UnityEngine;

namespace StorySystem
{
    public class Story_SideWalk : MonoBehaviour
    {
        [SerializeField]
        private GameObject _rainDrops;

        // Start is called before the first frame update
        void Start()
        {
            _rainDrops.SetActive(false);
        }
        private void OnEnable()
        {
            if (Story_GamePlay.Instance)
                Story_GamePlay.Instance.OnChangeRain += Instance_OnChangeRain;
        }

        private void Instance_OnChangeRain(bool obj)
        {
            _rainDrops.SetActive(obj);
        }

        private void OnDisable()
        {
            if (Story_GamePlay.Instance)
                Story_GamePlay.Instance.OnChangeRain -= Instance_OnChangeRain;
        }
    }
}
