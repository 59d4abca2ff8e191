/*
 * Keeps a label showing the current checkpoint's in-game task. Refresh runs on start and whenever
 * a checkpoint is reached; when the task differs from the stored one, it stores the new task and
 * fires the Dance trigger. The label changes only when ChangeText runs, which also hides the
 * gradient object for an empty or null task.
 */
using UnityEngine;
using UnityEngine.UI;

namespace StorySystem
{
    public class Story_TaskBoard : MonoBehaviour
    {
        public GameObject _gradiantObj;
        public Animator _baseAnimator;
        public Text _taskText;
        string nextText;

        void Start()
        {
            StoryData.Instance.OnReachCheckPoint += Instance_OnReachCheckPoint;
            Refresh();
        }

        private void OnDestroy()
        {
            StoryData.Instance.OnReachCheckPoint -= Instance_OnReachCheckPoint;
        }

        private void Instance_OnReachCheckPoint(int arg1, int arg2)
        {
            Refresh();
        }

        void Refresh()
        {
            // When the task matches the stored one, Refresh returns early so the animation doesn't
            // replay.
            if (nextText == StoryData.Instance.Episodes[StoryData.Instance.CurrentEpisode].CheckPoints[StoryData.Instance.CurrentCheckPoint].InGameTask)
            {
                return;
            }

            nextText = StoryData.Instance.Episodes[StoryData.Instance.CurrentEpisode].CheckPoints[StoryData.Instance.CurrentCheckPoint].InGameTask;
            _baseAnimator.SetTrigger("Dance");
        }

        public void ChangeText()
        {
            if (string.IsNullOrEmpty(nextText))
            {
                _gradiantObj.SetActive(false);
            }
            else
            {
                _gradiantObj.SetActive(true);
            }

            _taskText.text = nextText;
        }
    }
}
