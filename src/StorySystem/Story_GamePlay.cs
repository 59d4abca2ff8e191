/*
 * Runs the story scene: Start places the character, points the camera at it, loads the
 * checkpoint's environment and avatar, and hides the loading page. Character movement is gated by
 * a Free or Freeze state kept as a stack, so nested freezes from zones, the sky cycle, additive
 * scenes and conversations unwind in order. Interactive points report through SetCurrentZone and
 * ActiveZoneJobIsDone, and the character may walk near a point first. Other members relay to the
 * pause page, shop page, audio mixer and market.
 */
using Conversation;
using StoryAdditive;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

namespace StorySystem
{
    public class Story_GamePlay : SceneController
    {
        public enum CharacterState
        {
            Freeze,
            Free,
        }
        public enum WindType
        {
            None,
            Right,
            Left,
        }

        private static Story_GamePlay _refrence;

        public BWEffect BEffect;
        public CamClipPlayer CamClipPlayer;
        public Story_CharacterMove MyCharacter;
        public Story_Camera MyCamera;
        public Story_Input _input;
        public Story_Pause _pause;
        public Story_BlackLoading BlackLoading;
        public Story_Sky _sky;
        public Story_ShopPage ShopPage;

        public List<CharacterState> lastCharacterState;
        public CharacterState CurrentChracterState;
        public Vector3 DefaultSpawnPos;
        public Vector3 CarSpawnPos;
        public Story_AmbientSfx Ambient;
        public AudioMixer EnvironmentAudioMixer;
        public float RainVolume;


        public InteractivePoint CurrentPoint;
        int _currentZone_Event_Index;
        bool inSelectCurrentZoneFreezed = false;

        /// <summary>
        /// Falls back to a scene search when no instance has run Awake yet or the last one was
        /// destroyed, so it returns null when none exists.
        /// </summary>
        public static Story_GamePlay Instance
        {
            get
            {
                if (_refrence == null)
                {
                    _refrence = FindAnyObjectByType<Story_GamePlay>();
                }
                return _refrence;
            }
        }
        private void Awake()
        {
            _refrence = this;
        }
        private void OnDestroy()
        {
            _refrence = null;
        }

        public event Action<bool> OnChangeRain;

        public float EnvironmentMaxVolume = -8;
        public bool PlayerGoingToPos;
        /// <summary>
        /// Maps f from 0..1 onto -80 dB up to EnvironmentMaxVolume on the mixer's Environment
        /// parameter; Lerp clamps f, so 0.5 with the default -8 gives -44.
        /// </summary>
        public void SetEnvironmentVolume(float f)
        {
            Debug.Log("SetEnvironmentVolume:" + f);
            EnvironmentAudioMixer.SetFloat("Environment", Mathf.Lerp(-80, EnvironmentMaxVolume, f));
        }
        //Logging
        public void ClearLog()
        {
        }
        void OnEnable()
        {
            ClearLog();

        }

        public void RefreshEnv()
        {
            Story_EnvManager.Instance.SetEnv(StoryData.Instance.GetCurrentCheckpoint().EnvironmentIndex);
        }

        public void RefreshAvatar()
        {
            MyCharacter.MyDriver.SetAvatar(StoryData.Instance.GetCurrentCheckpoint().AvatarIndex);
        }
        /// <summary>
        /// Keeps defualt, except that a checkpoint with SpawnCustomPos replaces its x with CustomX.
        /// </summary>
        public Vector3 GetDefaultPos(Vector3 defualt)
        {
            Vector3 pos = defualt;

            StoryData.Episode.CheckPoint checkPoint = StoryData.Instance.GetCurrentCheckpoint();
            if (checkPoint.SpawnCustomPos == true)
            {
                pos.x = checkPoint.CustomX;
            }

            return pos;
        }

        protected override void Start()
        {
            Debug.ClearDeveloperConsole();
            base.Start();
            // Without MainManager, nothing in the scene is set up beyond the base start.
            if (MainManager.Instance == null)
            {
                return;
            }
            Vector3 pos = DefaultSpawnPos;


            StoryData.Episode.CheckPoint checkPoint = StoryData.Instance.GetCurrentCheckpoint();
            if (checkPoint.SpawnCustomPos == true)
            {
                pos.x = checkPoint.CustomX;
            }


            CoinSystem.Instance.CurrentState = CoinSystem.VisibilityState.IsShowen;
            SetEnvironmentVolume(1);
            MyCharacter.Active(pos);
            MyCamera.CharacterPos = MyCharacter.transform;
            MyCamera.SetTarget(Story_Camera.Target.Character);
            MyCamera.Init();
            CurrentChracterState = CharacterState.Free;

            _pause.Deactive();
            ShopPage.Deactive();

            BlackLoading.MyGameObject.SetActive(false);
            // SetEnv inside RefreshEnv places the character again at the environment's spawn point
            // and applies that environment's camera profile.
            RefreshEnv();
            RefreshAvatar();

            // Because this placement comes after RefreshEnv, a custom checkpoint ends at
            // DefaultSpawnPos with the custom x instead of at the environment's point.
            if (checkPoint.SpawnCustomPos == true)
            {
                MyCharacter.Active(pos);
            }


            HideBlackPage();

            Ambient.PlayOther(Story_AmbientSfx.OtherType.Street);
        }
        public void Update()
        {

            // Pressing C starts the sky cycle, but only in the Free state.
            if (Input.GetKeyDown(KeyCode.C) && CanMove)
            {
                GoSkyCycle();
            }
        }
        public bool CanMove
        {
            get
            {
                return CurrentChracterState == CharacterState.Free;
            }
        }
        /// <summary>
        /// Pushes the current state before freezing, so each UnFreeze restores exactly one level.
        /// Example: from Free, two freezes leave the stack as Free, Freeze; one unfreeze gives
        /// Freeze with input still hidden, and a second gives Free and shows input.
        /// </summary>
        public void FreezeCharacter()
        {
            Debug.Log("Freeze");
            _input.Hide();
            lastCharacterState.Add(CurrentChracterState);
            CurrentChracterState = CharacterState.Freeze;
        }

        public void UnFreeze()
        {
            Debug.Log("UnFreeze");

            if (lastCharacterState.Count > 0)
            {
                CurrentChracterState = lastCharacterState[lastCharacterState.Count - 1];
                lastCharacterState.RemoveAt(lastCharacterState.Count - 1);
            }
            // Input comes back only once every pushed state has been popped; an UnFreeze on an
            // empty stack leaves the state as it is but still shows input.
            if (lastCharacterState.Count == 0)
            {
                _input.Show();
            }
        }
        /// <summary>
        /// Pausing hides input without touching the freeze stack.
        /// </summary>
        public void Pause()
        {
            _input.Hide();
            _pause.Active();
        }
        public void UnPause()
        {
            _input.Show();
            _pause.Deactive();
        }
        public void CharacterLookAtPoint(Vector3 pos)
        {
            if (MyCharacter == null)
                return;

            // Faces right only when the character is strictly left of pos; at an equal x it faces
            // left.
            bool lookRight = false;
            if (MyCharacter.MyDriver.MyTransform.position.x < pos.x)
                lookRight = true;
            MyCharacter.SetForward(lookRight);
        }

        #region Conversation System
        public void PlayConversation(ConversationData data)
        {
        }
        #endregion

        #region InteractiveZone
        public void SetCurrentZone(InteractivePoint zone, bool auto)
        {
            // An inactive zone is not taken; it is cleared only if it is already the current one.
            if (!zone.gameObject.activeInHierarchy)
            {
                SetNullCurrentZone(zone);
                return;
            }
            CurrentPoint = zone;
            CharacterLookAtPoint(zone.MyTransform.position);

            // Auto zones run job 0 at once; other zones go through selection, which may walk the
            // character first and then freezes it.
            if (auto)
            {
                DoCurrentZoneJob();
            }
            else
            {
                SelectCurrentZone();
            }
        }
        public void DoCurrentZoneJob(int index = -1)
        {
            _doZoneJob(index);
        }
        void _doZoneJob(int index)
        {
            // -1 means the first job.
            if (index == -1)
                index = 0;
            _currentZone_Event_Index = index;
            // Stops a walk in progress unless the point asks to keep moving; CurrentPoint must
            // already be set here.
            if (MyCharacter != null && !CurrentPoint.DontStopWhenEnterTrigger)
                MyCharacter.StopMoveToPos();
            CurrentPoint.DoYourJob(index);
        }
        void SelectCurrentZone()
        {
            if (CurrentPoint.ForceToWalkNear)
            {
                Vector3 pos = CurrentPoint.GetNearPos(MyCharacter.MyDriver.MyTransform.position);
                // Walks first only when the character is more than 0.2 units away on x; for
                // example, a character at 3 walks to a near spot at 3.5 but not to one at 3.1.
                if (Mathf.Abs(pos.x - MyCharacter.MyDriver.MyTransform.position.x) > 0.2f)
                {
                    PlayerGoToPos(pos, () =>
                    {
                        _SelectCurrentZone_Job();
                    });
                    return;
                }
            }
            _SelectCurrentZone_Job();

        }

        void _SelectCurrentZone_Job()
        {
            if (CurrentPoint != null && CurrentPoint.MyTransform != null)
                CharacterLookAtPoint(CurrentPoint.MyTransform.position);

            // CurrentPoint may have been cleared by SetNullCurrentZone during the walk, and in
            // that case nothing is frozen.
            if (CurrentPoint == null)
                return;
            inSelectCurrentZoneFreezed = true;
            // ActiveZoneJobIsDone pops this freeze once the point reports its job as done.
            FreezeCharacter();
            CurrentPoint.IsSelected = true;

            if (CurrentPoint.Visual != null)
                CurrentPoint.Visual.SetOpen(true);
            CurrentPoint.DoYourJob(0);
        }
        public void SetNullCurrentZone(InteractivePoint zone)
        {
            // Ignores any zone other than the current one, so leaving one trigger doesn't clear
            // another zone.
            if (CurrentPoint != zone)
                return;
            if (CurrentPoint.Visual != null)
                CurrentPoint.Visual.SetOpen(false);
            CurrentPoint = null;
        }
        public void ActiveZoneJobIsDone(InteractivePoint zone, int indexOfJob)
        {
            Debug.Log("IO Done " + name, gameObject);
            zone.IsSelected = false;
            SetNullCurrentZone(zone);
            UnFreeze();
        }


        public void PlayerGoToPos(Vector3 pos, Action end)
        {
            PlayerGoingToPos = true;
            // Only x is passed on; the flag is cleared when the move reports its end, before end
            // runs.
            MyCharacter.MoveToPos(pos.x, () =>
            {
                Debug.Log("end pos");
                PlayerGoingToPos = false;
                end?.Invoke();
            });
        }

        public void EndPlayerGoToPos()
        {
            // Acts only while a walk started by PlayerGoToPos is still in progress.
            if (PlayerGoingToPos)
            {
                MyCharacter.StopMoveToPos();
                PlayerGoingToPos = false;
            }
        }

        #endregion

        #region SkyCycle
        /// <summary>
        /// Camera switches to the sky and back when the cycle ends; the character stays frozen
        /// meanwhile, so the key cannot start a second cycle.
        /// </summary>
        public void GoSkyCycle()
        {
            FreezeCharacter();
            MyCamera.Switch();
            _sky.StartCycle(() =>
            {
                UnFreeze();
                MyCamera.Switch();
            });
        }
        #endregion

        #region ShopPage

        public void ShowShop(InteractivePoint.BuyItem item, Action<bool> end = null)
        {
            // end receives the shop page's bool answer.
            ShopPage.Ask(item.Icon, item.FarsiName, item.CoinPrice, end);

        }
        #endregion
        #region Additive


        /// <summary>
        /// Order matters here. Sound is lowered, the character frozen and the arrows hidden before
        /// the black page fades in, and the additive scene loads behind that page. Only after the
        /// page hides again is the freeze popped, end given the additive's result, and the arrows,
        /// street ambience and volume restored.
        /// </summary>
        public void PlayAdditive(string name, string customStartTextLoading, string customEndTextLoading, Action<bool> end)
        {
            Debug.Log("PlayAdditive: " + name);
            SetEnvironmentVolume(0);
            FreezeCharacter();
            Story_ItemArrows.Instance.SetVisibily(false);
            BlackLoading.Show(customStartTextLoading, () =>
            {
                AdditiveSystem.Instance.Show(name, customEndTextLoading, (e) =>
                {
                    Debug.Log("Hide");
                    BlackLoading.Hide(() =>
                    {
                        Debug.Log("Hide2");
                        UnFreeze();
                        end?.Invoke(e);
                        Story_ItemArrows.Instance.SetVisibily(true);
                        Ambient.PlayOther(Story_AmbientSfx.OtherType.Street);
                        SetEnvironmentVolume(1);

                    });
                });
            }, 0f);
        }


        #endregion
        #region Market

        public void OnUiClickMarket()
        {
            // Starts the market game only if the player confirms the message.
            MessageBox.Instance.AskMeessage("؟ﺭﺎﮐ ﺮﺳ ﯼﺮﺑ ﯼﺍﻮﺧ ﯽﻣ", "پیشگیری های ایمنی ضروری است؟", (r) =>
            {
                if (r)
                {
                    MainManager.Instance.PlayMarketGame();
                }
            });
          
        }

        #endregion
    }
}
