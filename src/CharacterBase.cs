/*
 * Holds a character's transform and a set of swappable avatar models with their animators.
 * SetAvatar activates one avatar and MyAnimator reads the current one, while SetSad applies to
 * all. It also carries the walk and run speeds read by movement code, plus spawn and parenting
 * helpers.
 */
using System;
using UnityEngine;

public class CharacterBase : MonoBehaviour
{
    public Transform MyTransform;
    public GameObject MyGameObject;

    public Animator MyAnimator
    {
        get
        {
            // Throws if CurrentAvatar is outside Avatars.
            return Avatars[CurrentAvatar].Animator;
        }
    }

    public Avatar[] Avatars;
    public int CurrentAvatar;

    public void SetAvatar(int index)
    {
        // The index is not checked; an out-of-range value is still stored and leaves every avatar
        // inactive.
        CurrentAvatar = index;
        for (int i = 0; i < Avatars.Length; i++)
        {
            if (i == index)
            {
                Avatars[i].Obj.SetActive(true);
            }
            else
            {
                Avatars[i].Obj.SetActive(false);
            }
        }
    }

    [Serializable]
    public class Avatar
    {
        public GameObject Obj;
        public Animator Animator;
    }

    public float StepValue;
    public float RunStepValue;

    private bool isSad;
    private bool isMove;
    private Vector3 moveDirection;

    public void SetSad(bool sad)
    {
        isSad = sad;
        for (int i = 0; i < Avatars.Length; i++)
        {
            // Set on every avatar, so swapping avatars keeps the mood.
            Avatars[i].Animator.SetBool("Sad", sad);
        }
    }

    public void Spawn(Vector3 pos)
    {
        MyTransform.position = pos;
        MyGameObject.SetActive(true);
    }

    public void SetParent(Transform transform)
    {
        MyTransform.SetParent(transform);
        // Resets local rotation and position so the character snaps to the new parent's origin.
        MyTransform.localEulerAngles = Vector3.zero;
        MyTransform.localPosition = Vector3.zero;
    }
}
