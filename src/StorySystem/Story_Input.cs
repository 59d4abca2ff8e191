/*
 * Turns arrow keys and on-screen button presses into character moves, and plays a random
 * conversation from the time-travel button. Presses need canMove, which requires both visible
 * controls and the Free state, while releases pass straight through. Hide and Show set the
 * animator's Hide flag along with IsHide.
 */
using Conversation;
using UnityEngine;

namespace StorySystem
{
    /// <summary>
    /// Keyboard arrows mirror the on-screen buttons; presses are ignored while hidden or frozen.
    /// </summary>
    public class Story_Input : MonoBehaviour
    {
        public Animator ControlsAnimator;
        public bool IsHide = false;

        [SerializeField]
        private ConversationData[] TimeTravelBrokeCons;
        [SerializeField]
        private AudioSource _buttonSfx;

        public void Hide()
        {
            IsHide = true;
            ControlsAnimator.SetBool("Hide", true);
        }

        public void Show()
        {
            IsHide = false;
            ControlsAnimator.SetBool("Hide", false);
        }

        /// <summary>
        /// Both conditions must hold: hidden controls block presses even when the state is Free.
        /// </summary>
        bool canMove
        {
            get
            {
                return !IsHide && Story_GamePlay.Instance.CanMove;
            }
        }
        private void Update()
        {

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                OnClickLeft_Down();
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                OnClickLeft_Up();
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                OnClickRight_Down();
            }
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                OnClickRight_Up();
            }
        }

        public void OnClickLeft_Down()
        {
            if (!canMove)
                return;
            Story_GamePlay.Instance.MyCharacter.OnClickLeft_Down();
        }

        public void OnClickLeft_Up()
        {
            // Release always reaches the character, so a key let go during a freeze stops it.
            Story_GamePlay.Instance.MyCharacter.OnClickLeft_Up();
        }

        public void OnClickRight_Down()
        {
            if (!canMove)
                return;
            Story_GamePlay.Instance.MyCharacter.OnClickRight_Down();
        }

        /// <summary>
        /// Not gated, like the left release.
        /// </summary>
        public void OnClickRight_Up()
        {
            Story_GamePlay.Instance.MyCharacter.OnClickRight_Up();
        }


        /// <summary>
        /// Plays a click, freezes the character, and unfreezes it when the conversation finishes,
        /// whatever the result.
        /// </summary>
        public void OnTimeTravelBrokeClick()
        {
            if (!canMove)
                return;

            if (Story_GamePlay.Instance.CurrentChracterState == Story_GamePlay.CharacterState.Free)
            {
                _buttonSfx.Play();
                Story_GamePlay.Instance.FreezeCharacter();
                // The int overload of Random.Range excludes its max, so any index from 0 to Length
                // - 1 can be picked; the array needs at least one entry.
                ConversationSystem.Instance.PlayConversation(TimeTravelBrokeCons[UnityEngine.Random.Range(0, TimeTravelBrokeCons.Length)], (bool r) =>
                {
                    Story_GamePlay.Instance.UnFreeze();
                });
            }
        }
    }
    }
