/*
 * Story asset listing episodes and their checkpoints. The current position is read and written
 * through the Episodes component, and ReachCheckPoint advances it, marks game episodes that end
 * there as done, raises OnReachCheckPoint and can refresh the gameplay environment. Lookups index
 * the arrays directly, so the stored position must lie in range.
 */
using System;
using StorySystem;
using UnityEngine;

[CreateAssetMenu(menuName = "DataBase/Story")]
public class StoryData : ScriptableObject
{
    static StoryData _refrence;
    public static StoryData Instance
    {
        get
        {
            if (!_refrence)
            {
                _refrence = Resources.Load<StoryData>("DataBases/StoryData");
            }

            return _refrence;
        }
    }

    public Episode[] Episodes;

    /// <summary>
    /// Raised with the new episode and checkpoint indices after every advance, including when the
    /// story stays on its last checkpoint.
    /// </summary>
    public event Action<int, int> OnReachCheckPoint;

    /// <summary>
    /// Kept by the Episodes component, so the menu's choice is where the story starts.
    /// </summary>
    public int CurrentEpisode
    {
        get { return global::Episodes.Instance.CurrentEpisode; }
        set { global::Episodes.Instance.CurrentEpisode = value; }
    }

    public int CurrentCheckPoint
    {
        get { return global::Episodes.Instance.CurrentCheckPoint; }
        set { global::Episodes.Instance.CurrentCheckPoint = value; }
    }

    public Episode.CheckPoint GetCurrentCheckpoint()
    {
        return Episodes[CurrentEpisode].CheckPoints[CurrentCheckPoint];
    }

    /// <summary>
    /// Moves to the next checkpoint, or the next episode's first after the last one; the story
    /// stays on the very last checkpoint. Game episodes ending at the new position are marked done.
    /// </summary>
    public void ReachCheckPoint(bool refreshEnv)
    {
        int episode = CurrentEpisode;
        int checkPoint = CurrentCheckPoint + 1;
        // Example: an episode with 3 checkpoints at checkpoint 2 gives 3, which rolls to
        // checkpoint 0 of the next episode, or back to 2 on the final episode.
        if (checkPoint >= Episodes[episode].CheckPoints.Length)
        {
            if (episode + 1 < Episodes.Length)
            {
                episode++;
                checkPoint = 0;
            }
            else
            {
                checkPoint = Episodes[episode].CheckPoints.Length - 1;
            }
        }
        CurrentEpisode = episode;
        CurrentCheckPoint = checkPoint;

        global::Episodes.Episode[] gameEpisodes = global::Episodes.Instance.GameEpisodes;
        for (int i = 0; i < gameEpisodes.Length; i++)
        {
            if (gameEpisodes[i].EndEpisodeIndex == episode && gameEpisodes[i].EndCheckpointIndex == checkPoint)
            {
                // Matched against the position after the move, so only the checkpoint just reached
                // can complete a game episode.
                gameEpisodes[i].IsDone = true;
            }
        }

        OnReachCheckPoint?.Invoke(episode, checkPoint);

        // Skipped when no Story_GamePlay instance is present, so the position still advances
        // outside gameplay.
        if (refreshEnv && Story_GamePlay.Instance)
        {
            Story_GamePlay.Instance.RefreshEnv();
        }
    }

    [Serializable]
    public class Episode
    {
        public string Name;
        public CheckPoint[] CheckPoints;

        [Serializable]
        public class CheckPoint
        {
            public string InGameTask;
            public int EnvironmentIndex;
            public int AvatarIndex;
            public bool SpawnCustomPos;
            public float CustomX;
            public bool CantRun;
        }
    }
}
