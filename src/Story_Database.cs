/*
 * Singleton list of story episodes, each with a done flag persisted in PlayerPrefs under a key
 * built from the episode's name.
 */
using System;
using UnityEngine;

public class Story_Database : MonoBehaviour
{
    private static Story_Database _refrence;

    public static Story_Database Instance
    {
        get
        {
            return _refrence;
        }
    }

    private void Awake()
    {
        _refrence = this;
    }

    public Episode[] Episodes;

    public void DoneEpisode(int index)
    {
        // Indices outside the array are ignored.
        if (index >= 0 && index < Episodes.Length)
            Episodes[index].Done = true;
    }

    [Serializable]
    public class Episode
    {
        public string Name;
        public SceneEnum Scene;
        public bool IsAvailble;
        public bool Done
        {
            get
            {
                // Keyed by Name, so episodes with the same name share one flag; a missing key
                // reads as 0, which means not done.
                return PlayerPrefs.GetInt(Name + "_story_episode_done") == 1;
            }
            set
            {
                PlayerPrefs.SetInt(Name + "_story_episode_done", value ? 1 : 0);
            }
        }
    }
}
