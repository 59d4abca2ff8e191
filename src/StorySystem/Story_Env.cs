/*
 * Holds an environment's horizontal bounds: a camera pair read by Story_Camera and a player pair.
 */
using UnityEngine;
namespace StorySystem
{
    public class Story_Env : MonoBehaviour
    {
        public float LeftLimit;
        public float RightLimit;
        public float PlayerLeftLimit;
        public float PlayerRightLimit;
    }
}
