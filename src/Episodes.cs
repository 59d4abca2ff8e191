/*
 * Tracks story progress as an (episode, checkpoint) pair saved through UserData under keys
 * prefixed by SaveName, and relates it to the GameEpisodes list. Each Episode records where it
 * unlocks, where playing it starts and where it ends, and saves an IsDone flag per Name.
 * GetCurrentEpisode tells the menu whether the position sits exactly on an unlock point (a new
 * episode), on the last episode's end point, or inside an episode already unlocked.
 * StartNewEpisode moves the position to an episode's play point and hands off to
 * MainManager.PlayStory. With IsDebug set, the getters return the D fields while the setters still
 * write to UserData.
 */
using System;
using UnityEngine;

public class Episodes : MonoBehaviour
{
    private static Episodes _refrence;
    public static Episodes Instance
    {
        get { return _refrence; }
    }
    public string SaveName;
    [Serializable]
    public class Episode{
        public string Name;
        public string FarsiName;
        public int UnlockEpisodeIndex;
        public int UnlockCheckpointIndex;
        public int PlayEpisodeIndex;
        public int PlayCheckpointIndex;
        public int EndEpisodeIndex;
        public int EndCheckpointIndex;

        /// <summary>
        /// The key is "Episodes-" + Name + "IsDone" with no separator, so episodes sharing a Name
        /// share one flag.
        /// </summary>
        public bool IsDone
        {
            get
            {
                return UserData.GetBool("Episodes-" + Name + "IsDone", false);
            }
            set
            {
                UserData.SetBool("Episodes-" + Name + "IsDone", value);
            }
        }
    }


    public bool IsDebug;
    public int CurrentEpisodeD;
    public int CurrentCheckPointD;
    public struct EpisodeState
    {
        public int episodeIndex;
        public bool IsNew;
        public string FarsiName;
        public bool IsLastEpisode;
    }
    /// <summary>
    /// Saved under SaveName + "_Story_CurrentEpisode" and defaults to 0 when nothing is stored.
    /// </summary>
    public int CurrentEpisode
    {
        get
        {
            if (IsDebug)
            {
                return CurrentEpisodeD;
            }
            return UserData.GetInt(SaveName + "_Story_CurrentEpisode", 0);
        }
        set
        {
            UserData.SetInt(SaveName + "_Story_CurrentEpisode", value);
        }
    }
    public int CurrentCheckPoint
    {
        get
        {
            if (IsDebug)
            {
                return CurrentCheckPointD;
            }
            return UserData.GetInt(SaveName + "_Story_CurrentCheckPoint", 0);
        }
        set
        {
            UserData.SetInt(SaveName + "_Story_CurrentCheckPoint", value);
        }
    }
    public Episode[] GameEpisodes;

    public bool IsFirstInited
    {
        get
        {
            return UserData.GetBool("Episodes-IsFirstInited", false);
        }
        set
        {
            UserData.SetBool("Episodes-IsFirstInited", value);
        }
    }

    private void Awake()
    {
        _refrence = this;
    }

    private void Start()
    {
        FirstInit();
    }

    /// <summary>
    /// Needs at least two GameEpisodes. Marks the first episode done once the position reaches the
    /// second episode's unlock point. For example, with unlock (2,3), positions (2,3) and (3,0) set
    /// the flag. Position (2,5) does not, because a matching episode index also requires an exactly
    /// equal checkpoint here.
    /// </summary>
    private void FirstInit()
    {
        if (GameEpisodes[1].UnlockEpisodeIndex == CurrentEpisode)
        {
            if (GameEpisodes[1].UnlockCheckpointIndex == CurrentCheckPoint)
            {
                GameEpisodes[0].IsDone = true;
                Debug.Log("Episode 1 is unlocked...");
            }
        }
        else if (GameEpisodes[1].UnlockEpisodeIndex < CurrentEpisode)
        {
            GameEpisodes[0].IsDone = true;
        }
        // Set on every Start, whichever branch ran.
        IsFirstInited = true;
    }

    public EpisodeState GetCurrentEpisode()
    {
        EpisodeState result = new EpisodeState();
        // An exact unlock-point match returns at once with IsNew true, and IsLastEpisode left
        // false.
        for (int i = 0; i < GameEpisodes.Length; i++)
        {
            if (GameEpisodes[i].UnlockEpisodeIndex == CurrentEpisode &&
                GameEpisodes[i].UnlockCheckpointIndex == CurrentCheckPoint)
            {
                result.IsNew = true;
                result.episodeIndex = i;
                result.FarsiName = GameEpisodes[i].FarsiName;
                return result;
            }
        }

        Debug.Log("CurrentEpisode: " + CurrentEpisode);
        Debug.Log("CurrentCheckPoint: " + CurrentCheckPoint);
        Debug.Log("IsNew: " + result.IsNew);

        // Only the final entry's end point is checked, and only when no unlock point matched
        // exactly.
        if (!result.IsNew &&
            GameEpisodes[GameEpisodes.Length - 1].EndEpisodeIndex == CurrentEpisode &&
            GameEpisodes[GameEpisodes.Length - 1].EndCheckpointIndex == CurrentCheckPoint)
        {
            result.IsLastEpisode = true;
        }

        Debug.Log("IsLastEpisode: " + result.IsLastEpisode);
        result.IsNew = false;
        // The game episode being played is the last one whose unlock point has been reached.
        for (int i = 0; i < GameEpisodes.Length; i++)
        {
            // Each qualifying entry overwrites the index, so the highest one unlocked at or before
            // the position wins. For example, unlocks (0,0), (2,0) and (4,1) with position (4,0)
            // give index 1. If none qualify, the index stays 0.
            if (GameEpisodes[i].UnlockEpisodeIndex < CurrentEpisode ||
                (GameEpisodes[i].UnlockEpisodeIndex == CurrentEpisode && GameEpisodes[i].UnlockCheckpointIndex <= CurrentCheckPoint))
                result.episodeIndex = i;
        }
        result.FarsiName = GameEpisodes[result.episodeIndex].FarsiName;
        return result;
    }

    public void OnContuneGameClick()
    {
        MainManager.Instance.PlayStory();
    }
    public void StartNewEpisode(int index)
    {

        // Overwrites the saved position. While IsDebug is on, the getters keep returning the D
        // fields regardless.
        CurrentEpisode = GameEpisodes[index].PlayEpisodeIndex;
        CurrentCheckPoint = GameEpisodes[index].PlayCheckpointIndex;
        MainManager.Instance.PlayStory();
    }



}
