/*
 * Story-scene component with no members of its own.
 */
using UnityEngine;

namespace StorySystem
{
    public class BWEffect : MonoBehaviour
    {
    }
}
