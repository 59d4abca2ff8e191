/*
 * Moves a CharacterBase left and right within the environment's x limits, driven by button presses
 * or by an auto-walk to a target x. The down and up handlers set direction flags, and a second
 * press on the same side within 0.3 s of its last release starts running unless the checkpoint
 * forbids it. Each frame, Update picks walk or run speed, takes a step if it stays within the
 * limits, and flips facing through the x scale. It also sets animator bools on every avatar and
 * plays footsteps. Auto-walk reuses the direction flags and ends within 0.2 units of the target,
 * then calls its callback. Active calls RefreshEnv, which sets the limits movement depends on.
 */
using StorySystem;
using UnityEngine;

public class Story_CharacterMove : MonoBehaviour
{
    public CharacterBase MyDriver;

    bool isAutoMove;

    private bool goRight;
    private bool goLeft;

    private bool isRunning;

    private float limitMinX;

    private float limitMaxX;

    public bool IsMoving()
    {
        // An auto-walk counts as moving even after its direction flags are cleared.
        if (goLeft) return true;
        if (goRight) return true;
        if (isAutoMove) return true;
        return false;
    }

    public void Active(Vector3 pos)
    {
        goLeft = false;
        goRight = false;

        // The old position is clamped here, but Spawn then places the character at pos without
        // clamping it.
        RefreshEnv();

        MyDriver.MyTransform.position = pos;
        MyDriver.Spawn(pos);

        for (int i = 0; i < MyDriver.Avatars.Length; i++)
        {
            // Each avatar's walk animation speed is set from StepValue on activation.
            MyDriver.Avatars[i].Animator.SetFloat("WalkSpeed", MyDriver.StepValue);
        }
    }

    

    public void RefreshEnv()
    {
        limitMinX = Story_EnvManager.Instance.GetLimitedLeft(Story_EnvManager.Instance.GetEnv().PlayerLeftLimit);
        limitMaxX = Story_EnvManager.Instance.GetLimitedRight(Story_EnvManager.Instance.GetEnv().PlayerRightLimit);

        // Clamps the current x into [limitMinX, limitMaxX].
        if (MyDriver.MyTransform.position.x < limitMinX)
        {
            var newPos = MyDriver.MyTransform.position;
            newPos.x = limitMinX;
            MyDriver.MyTransform.position = newPos;
        }
        if (MyDriver.MyTransform.position.x > limitMaxX)
        {
            var newPos = MyDriver.MyTransform.position;
            newPos.x = limitMaxX;
            MyDriver.MyTransform.position = newPos;
        }
    }

    /// <summary>
    /// Time of the last release on each side, used for double-tap running.
    /// </summary>
    float rightLastTap = 0;
    float leftLastTap = 0;

    public void OnClickRight_Down()
    {
        if (isAutoMove) return;
        // Ignored while either direction is held, so only one direction is active at a time.
        if (!goLeft && !goRight)
        {
            goRight = true;
            // For example, a release at 10.0 s and a press at 10.2 s starts a run.
            if (Time.time - rightLastTap < .3f)
            {
                isRunning = true;
                // When running is forbidden, goRight stays set and the character walks.
                if (StoryData.Instance.GetCurrentCheckpoint().CantRun)
                {
                    isRunning = false;
                    return;
                }
            }
            else isRunning = false;
        }
    }

    public void OnClickRight_Up()
    {
        if (isAutoMove) return;
        // A run ends only if this side was moving; the flag is cleared and the release time
        // recorded in every case.
        if (goRight) isRunning = false;
        goRight = false;
        rightLastTap = Time.time;
    }

    public void OnClickLeft_Down()
    {
        if (isAutoMove) return;
        if (!goLeft && !goRight)
        {
            goLeft = true;
            if (Time.time - leftLastTap < .3f)
            {
                isRunning = true;
                if (StoryData.Instance.GetCurrentCheckpoint().CantRun)
                {
                    isRunning = false;
                    return;
                }
            }
            else isRunning = false;
        }
    }

    public void OnClickLeft_Up()
    {
        if (isAutoMove) return;
        if (goLeft) isRunning = false;
        goLeft = false;
        leftLastTap = Time.time;
    }

    public AudioSource _sfxSource;
    public AudioClip[] FootStetpSfxs;

    public void SetForward(bool lookRight)
    {
        // A negative x scale mirrors the character to face left.
        if (lookRight) MyDriver.MyTransform.localScale = new Vector3(1, 1, 1);
        else MyDriver.MyTransform.localScale = new Vector3(-1, 1, 1);
    }

    public void GoToDig()
    {
        for (int i = 0; i < MyDriver.Avatars.Length; i++)
        {
            MyDriver.Avatars[i].Animator.SetBool("Dig", true);
        }
    }

    public void BackFromDig()
    {
        for (int i = 0; i < MyDriver.Avatars.Length; i++)
        {
            MyDriver.Avatars[i].Animator.SetBool("Dig", false);
        }
    }

    bool footstepPlaying = false;
    void playFootStep()
    {
        // footstepPlaying blocks a new clip until the Invoke below clears it after the clip's
        // length.
        if (footstepPlaying)
            return;

        if (!_sfxSource.isPlaying)
        {
            footstepPlaying = true;
            _sfxSource.clip = FootStetpSfxs[UnityEngine.Random.Range(0, FootStetpSfxs.Length)];
            _sfxSource.Play();
            Invoke(nameof(endFootStep), _sfxSource.clip.length);
        }
    }

    void endFootStep()
    {
        footstepPlaying = false;
    }

    float moveSpeed;

    private void Update()
    {
        if (MyDriver != null)
        {
            if (isRunning)
            {
                moveSpeed = MyDriver.RunStepValue;
                for (int i = 0; i < MyDriver.Avatars.Length; i++)
                {
                    MyDriver.Avatars[i].Animator.SetBool("Run", true);
                }
            }
            else
            {
                moveSpeed = MyDriver.StepValue;
                for (int i = 0; i < MyDriver.Avatars.Length; i++)
                {
                    MyDriver.Avatars[i].Animator.SetBool("Run", false);
                }
            }


            if (goRight)
            {
                playFootStep();
                // A step is taken only if it lands within the limit; for example, x 4.95 plus
                // speed 2 times 0.05 s gives 5.05, which is past a limit of 5, so the character
                // stands with Walk off rather than moving to exactly 5.
                if (MyDriver.MyTransform.position.x + moveSpeed * Time.deltaTime <= limitMaxX)
                {
                    MyDriver.MyTransform.localScale = new Vector3(1, 1, 1);
                    for (int i = 0; i < MyDriver.Avatars.Length; i++)
                    {
                        MyDriver.Avatars[i].Animator.SetBool("Walk", true);
                    }
                    MyDriver.MyTransform.Translate(moveSpeed * Time.deltaTime, 0, 0);
                }
                else
                {
                    for (int i = 0; i < MyDriver.Avatars.Length; i++)
                    {
                        MyDriver.Avatars[i].Animator.SetBool("Walk", false);
                    }
                }

                MyDriver.MyAnimator.SetBool("FrontIsLeft", isWindRight);
            }
            else if (goLeft)
            {
                playFootStep();
                if (MyDriver.MyTransform.position.x - moveSpeed * Time.deltaTime >= limitMinX)
                {
                    MyDriver.MyTransform.localScale = new Vector3(-1, 1, 1);

                    MyDriver.MyTransform.Translate(-moveSpeed * Time.deltaTime, 0, 0);

                    for (int i = 0; i < MyDriver.Avatars.Length; i++)
                    {
                        MyDriver.Avatars[i].Animator.SetBool("Walk", true);
                    }
                }
                else
                {
                    for (int i = 0; i < MyDriver.Avatars.Length; i++)
                    {
                        MyDriver.Avatars[i].Animator.SetBool("Walk", false);
                    }
                }

            }
            else
            {
                // When idle only the flag is cleared; the current sound is not stopped, so the
                // next step plays once it ends.
                endFootStep();
                for (int i = 0; i < MyDriver.Avatars.Length; i++)
                {
                    MyDriver.Avatars[i].Animator.SetBool("Walk", false);
                }
            }

            if (isAutoMove)
            {
                playFootStep();
                // Movement follows the direction flags until x is within 0.2 units of the target.
                if (Mathf.Abs(MyDriver.MyTransform.position.x-targetAutoWalk) < .2f)
                {
                    endFootStep();
                    isAutoMove = false;
                    goRight = false;
                    goLeft = false;
                    // Cleared before the call, so a walk started from the callback keeps its own.
                    System.Action end = end_MoveToPos;
                    end_MoveToPos = null;
                    end?.Invoke();
                }
            }
        }
    }

    private System.Action end_MoveToPos;

    private float targetAutoWalk;

    private int shipmentindex;

    /// <summary>
    /// Replaces any pending callback without invoking it.
    /// </summary>
    public void MoveToPos(float x, System.Action end)
    {
        end_MoveToPos = end;
        targetAutoWalk = x;
        // The direction is chosen once from the current x; an equal x walks left.
        goRight = false;
        goLeft = false;
        if (x > MyDriver.MyTransform.position.x)
        {
            goRight = true;
        }
        else
        {
            goLeft = true;
        }
        isAutoMove = true;
    }

    /// <summary>
    /// The pending callback is neither invoked nor cleared here.
    /// </summary>
    public void StopMoveToPos()
    {
            isAutoMove = false;
            goRight = false;
            goLeft = false;
    }

    private bool isWind = false;
    private bool isWindRight = false;
}
