using System;

/// <summary>
/// Daily limit of successful ads; the count is saved with the day it belongs to, so it starts
/// again from zero on a new day.
/// </summary>
public class AdTiming
{
    static AdTiming _refrence;
    public static AdTiming Instance
    {
        get
        {
            if (_refrence == null)
            {
                _refrence = new AdTiming();
            }

            return _refrence;
        }
    }

    const int DailyLimit = 10;

    // Today as yyyymmdd, e.g. 20240131.
    static int today
    {
        get { return DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day; }
    }

    int todayCount
    {
        get
        {
            if (UserData.GetInt("AdTiming-Day") != today)
            {
                return 0;
            }

            return UserData.GetInt("AdTiming-Count");
        }
    }

    public bool CanPlay()
    {
        return todayCount < DailyLimit;
    }

    public void AdPlayed()
    {
        int count = todayCount + 1;
        UserData.SetInt("AdTiming-Day", today);
        UserData.SetInt("AdTiming-Count", count);
    }
}
