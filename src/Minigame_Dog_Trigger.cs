/*
 * Raises OnEnter when a collider tagged "Player" enters this trigger, and logs the tag of every
 * entering collider.
 */
using UnityEngine;

public class Minigame_Dog_Trigger : MonoBehaviour
{
    public event System.Action OnEnter;
    public void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEnter: " + other.tag);
        if (other.tag == "Player")
        {
            if (OnEnter != null)
            {
                OnEnter();
            }
        }
    }
}
