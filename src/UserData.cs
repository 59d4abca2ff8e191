using UnityEngine;

/// <summary>
/// The player's saved values, kept in PlayerPrefs; a bool is stored as 1 or 0.
/// </summary>
public static class UserData
{
    public static int GetInt(string key, int def = 0)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool GetBool(string key, bool def = false)
    {
        return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
