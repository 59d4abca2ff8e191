/*
 * Plays one ambient loop at a time: the source at the chosen type's index keeps or starts playing
 * and every other source stops.
 */
using UnityEngine;

namespace StorySystem
{
    public class Story_AmbientSfx : MonoBehaviour
    {
        public enum OtherType
        {
            Street
        }

        /// <summary>
        /// One source a type, in OtherType order.
        /// </summary>
        [SerializeField]
        private AudioSource[] _others;

        public void PlayOther(OtherType type)
        {
            for (int i = 0; i < _others.Length; i++)
            {
                if (i == (int)type)
                {
                    // A source already playing is left alone so it doesn't restart from the
                    // beginning.
                    if (!_others[i].isPlaying)
                        _others[i].Play();
                }
                else
                {
                    _others[i].Stop();
                }
            }
        }
    }
}
