/*
 * Freezes the character when OnEnd is called and shows the minigame object one second later.
 * OnFinishMinigame hides the object again.
 */
using StorySystem;
using UnityEngine;

public class C11 : MonoBehaviour
{
    public GameObject _minigame;
    public void OnEnd()
    {
        Story_GamePlay.Instance.FreezeCharacter();
        Invoke("show", 1);

    }

    void show()
    {
        _minigame.SetActive(true);
    }

    public void OnFinishMinigame()
    {
        _minigame.SetActive(false);
    }
}
