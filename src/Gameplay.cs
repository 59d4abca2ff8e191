/*
 * Scene controller for a minigame scene. Start tells MainManager, if one exists, that a market
 * game was played. Its handlers return to the story, reload MyScene, or load a scene by build
 * index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Gameplay : SceneController
{
    protected override void Start()
    {
        base.Start();
        if (MainManager.Instance)
        {
            MainManager.Instance.OnPlayedMarketGame();
        }
    }

    public void LoadMainMenu()
    {
        MainManager.Instance.PlayStory();
    }

    public void LoadCurrentScene()
    {
        Scenes.Load(MyScene, true);
    }

    public void LoadPrisonScene()
    {
        MainManager.Instance.PlayStory();
    }

    public void LoadLevel(int levelIndex)
    {
        SceneManager.LoadScene(levelIndex);
    }
}
