using UnityEngine;

namespace StoryAdditive
{
    /// <summary>
    /// Base of the scenes AdditiveSystem opens; a derived Start replaces this one.
    /// </summary>
    public class AdditiveBase : MonoBehaviour
    {
        private void Start()
        {
            Init();
        }

        public virtual void Init()
        {
        }

        public virtual void EndAdditive(bool result = false)
        {
            AdditiveSystem.Instance.End(result);
        }
    }
}
