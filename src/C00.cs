/*
 * Runs a two-step cutscene chain. Play freezes the character, shows the black page, records
 * StartEvent and plays the First cutscene additively. That cutscene's end callback schedules
 * waitForNext, which records EndEvent and schedules endCutscene. endCutscene unfreezes the
 * character and records EndEvent2. Each event is added only when EventManager does not already
 * hold it, so playing again adds no duplicates.
 */
using System;
using StorySystem;
using UnityEngine;
using GameEvents;

public class C00 : MonoBehaviour
{
    public string StartEvent;
    [Serializable]
    public class Cutscene
    {
        public string Name;
        public string StartMessage;
        public string EndMessage;
    }
    public Cutscene First;
    public Cutscene Second;
    public string EndEvent;
    public string EndEvent2;
    public GameObject BlackPage;
    public GameObject Cam;
    private void Start()
    {
        Cam.SetActive(false);
    }

    public void Play()
    {

        Story_GamePlay.Instance.FreezeCharacter();

        BlackPage.SetActive(true);
        if (!EventManager.Instance.IsExistEvent(StartEvent))
        {
            EventManager.Instance.AddEvent(StartEvent);
        }
        // The callback argument is ignored. Invoke delays are in scaled game time, so each 0.1 s
        // step stretches if Time.timeScale is lowered.
        Story_GamePlay.Instance.PlayAdditive(First.Name, First.StartMessage, First.EndMessage, (e) =>
        {
            Invoke("waitForNext", 0.1f);
        });
    }


    void waitForNext()
    {
        if (!EventManager.Instance.IsExistEvent(EndEvent))
        {
            EventManager.Instance.AddEvent(EndEvent);
        }
        Story_GamePlay.Instance.FreezeCharacter();
        Invoke("endCutscene", 0.1f);
    }

    void endCutscene()
    {
        Story_GamePlay.Instance.UnFreeze();
        if (!EventManager.Instance.IsExistEvent(EndEvent2))
        {
            EventManager.Instance.AddEvent(EndEvent2);
        }
    }
}
