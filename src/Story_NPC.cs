/*
 * Turns an NPC toward a given x by setting its x scale to plus or minus Normal, and LookNormal
 * restores the scale saved before the first turn. With InUpdate set, the NPC faces the story
 * player every frame.
 */
using StorySystem;
using UnityEngine;

public class Story_NPC : MonoBehaviour
{
    public Transform MyTransform;

    

    public float Normal = 1;

    public bool InUpdate;

    Vector3 normalLook;
    bool isLooking;
    public void LookAtPlayer(float x)
    {
        // The scale from before the first turn is saved, so LookNormal restores the original pose
        // however often the NPC turns.
        if (!isLooking)
            normalLook = MyTransform.localScale;
        isLooking = true;

        // A target to the right gives +Normal; an equal x gives -Normal.
        if (MyTransform.position.x < x)
        {
            MyTransform.localScale = new Vector3(Normal
                                     , MyTransform.localScale.y, MyTransform.localScale.z);
        }
        else
        {
            MyTransform.localScale = new Vector3(-Normal,
                                      MyTransform.localScale.y, MyTransform.localScale.z);
        }

    }

    public void LookNormal()
    {
        MyTransform.localScale = normalLook;
        // Clearing the flag lets the next LookAtPlayer save a fresh scale.
        isLooking = false;
    }


    private void Update()
    {
        if (InUpdate)
        {
            LookAtPlayer(Story_GamePlay.Instance.MyCharacter.transform.position.x);
        }
    }
}
