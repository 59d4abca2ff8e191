/*
 * Keeps a list of team ids persisted in PlayerPrefs as a count under one key and one string per
 * index. Awake sets the Instance singleton and Start loads the list. AddTeam appends an id,
 * rewrites the whole list and raises OnAddTeam, and IsEasy does a linear search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EasyList : MonoBehaviour
{
    private static EasyList _refrence;

    public static EasyList Instance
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

    public event Action OnAddTeam;

    public int Count
    {
        get
        {
            // Defaults to 0 when nothing has been saved, so Load then reads no stored names.
            return PlayerPrefs.GetInt("EasyListC", 0);
        }
        set
        {
            PlayerPrefs.SetInt("EasyListC", value);
        }
    }

    public string GetName(int index)
    {
        return PlayerPrefs.GetString("EL-" + index);
    }

    public void SetName(int index, string name)
    {
        PlayerPrefs.SetString("EL-" + index, name);
    }

    public List<string> Teams;
    public List<string> AdditionalTeams;

    private void Start()
    {
        Load();
    }

    void Load()
    {
        Teams = new List<string>();
        for (int i = 0; i < Count; i++)
        {
            Teams.Add(GetName(i));
        }
        // Appended after the stored names; Save writes the whole Teams list, these entries
        // included.
        for(int i=0;i<AdditionalTeams.Count;i++)
        {
            Teams.Add(AdditionalTeams[i]);
        }
    }

    void Save()
    {
        // The count is written first; stored entries beyond the new count are not deleted, only
        // ignored by Load.
        Count = Teams.Count;
        for (int i = 0; i < Teams.Count; i++)
        {
            SetName(i, Teams[i]);
        }
    }

    public void AddTeam(string teamId)
    {
        Teams.Add(teamId);
        Save();
        OnAddTeam?.Invoke();
    }

    public bool IsEasy(string teamId)
    {
        // Ordinal string equality on each entry; returns false when the id is absent or the list
        // is empty.
        for (int i=0;i<Teams.Count;i++)
        {
            if (Teams[i] == teamId)
                return true;
        }
        return false;
    }
}
