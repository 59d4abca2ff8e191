/*
 * Adds this component to Story_EnvManager's Blocks list while it is active and removes it on
 * disable, calling RefreshBlocks after each change so the character's RefreshEnv runs. Pos acts as
 * a horizontal wall through GetLimitedRight or GetLimitedLeft, depending on BlockDirection.
 */
using UnityEngine;
namespace StorySystem
{
    public class Story_EnvBlock : MonoBehaviour
    {
        public Direction BlockDirection;
        public float Pos;

        public enum Direction
        {
            Right,
            Left
        }

        void Start()
        {
            // OnEnable runs before Start, so this check keeps the block from being added twice.
            if (Story_EnvManager.Instance.Blocks.IndexOf(this) == -1)
            {
                Story_EnvManager.Instance.Blocks.Add(this);
                Story_EnvManager.Instance.RefreshBlocks();
            }
        }
        private void OnEnable()
        {
            if (Story_EnvManager.Instance.Blocks.IndexOf(this) == -1)
            {
                Story_EnvManager.Instance.Blocks.Add(this);
                Story_EnvManager.Instance.RefreshBlocks();
            }
        }
        private void OnDisable()
        {
            if (Story_EnvManager.Instance.Blocks.IndexOf(this) != -1)
            {
                Story_EnvManager.Instance.Blocks.Remove(this);
                Story_EnvManager.Instance.RefreshBlocks();
            }
        }
    }
}
