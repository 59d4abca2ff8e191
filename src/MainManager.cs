/*
 * Scene-persistent hub that loads the story or the current environment's gameplay scene and
 * records the PlayedMarketGame event; it also holds rewarded-ad timing values.
 */
using GameEvents;
using StorySystem;
using UnityEngine;

public class MainManager : MonoBehaviour
{
    private static MainManager _refrence;

    public static MainManager Instance
    {
        get { return _refrence; }
    }

    public int AdReward_Reward;
    public float AdReward_LastTime;
    public float AdReward_Delay;

    private void Awake()
    {
        _refrence = this;
        // Survives scene loads, so Instance keeps pointing at a live object.
        DontDestroyOnLoad(gameObject);
        // The first rewarded ad is allowed at once.
        AdReward_LastTime = -AdReward_Delay;
    }

    public void PlayStory()
    {
        Scenes.Load(SceneEnum.Story, true);
    }

    public void PlayMarketGame()
    {
        Story_EnvManager envManager = Story_EnvManager.Instance;
        // The scene comes from the environment Story_EnvManager marks as current, so that index
        // must be valid here.
        Scenes.Load(envManager.Envs[envManager.CurrentEnv].GamePlayScene, true);
    }

    public void OnPlayedMarketGame()
    {
        // The check only skips a redundant write; AddEvent alone would leave the same flag.
        if (!EventManager.Instance.IsExistEvent("PlayedMarketGame"))
        {
            EventManager.Instance.AddEvent("PlayedMarketGame");
        }
    }
}
