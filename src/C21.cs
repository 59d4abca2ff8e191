/*
 * OnEnter plays the assigned audio source and records _playEvent in EventManager, skipping the add
 * when the event already exists.
 */
using UnityEngine;
using GameEvents;

public class C21 : MonoBehaviour
{
    [SerializeField]
    private AudioSource _audio;
    [SerializeField]
    private string _playEvent;

    public void OnEnter()
    {
        _audio.Play();
        if (!EventManager.Instance.IsExistEvent(_playEvent))
        {
            EventManager.Instance.AddEvent(_playEvent);
        }
    }
}
