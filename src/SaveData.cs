using System;
using UnityEngine;

/// <summary>
/// Small settings and progress flags kept in PlayerPrefs.
/// </summary>
public static class SaveData
{
    public static bool isSoundMute()
    {
        return PlayerPrefs.GetInt("SoundMute") == 1;
    }

    public static void MuteSound(bool mute = true)
    {
        PlayerPrefs.SetInt("SoundMute", mute ? 1 : 0);
    }

    public static bool isMusicMute()
    {
        return PlayerPrefs.GetInt("MusicMute") == 1;
    }

    public static void MuteMusic(bool mute = true)
    {
        PlayerPrefs.SetInt("MusicMute", mute ? 1 : 0);
    }

    /// <summary>
    /// The highest cat level reached by a merge; a new game starts at 1.
    /// </summary>
    public static int HighestCatUnlock()
    {
        return PlayerPrefs.GetInt("HighestCat", 1);
    }

    public static void SetHighestCatUnlock(int level)
    {
        PlayerPrefs.SetInt("HighestCat", level);
    }

    /// <summary>
    /// True until the first quick buy, which is free.
    /// </summary>
    public static bool isTutorialBuy()
    {
        return PlayerPrefs.GetInt("FirstBuy") == 0;
    }

    public static void AddFirstBuy()
    {
        PlayerPrefs.SetInt("FirstBuy", 1);
    }

    public static void ResetFirstBuy()
    {
        PlayerPrefs.DeleteKey("FirstBuy");
    }

    public static void SetQuickBuy(int level)
    {
        PlayerPrefs.SetInt("QuickBuy", level);
    }

    /// <summary>
    /// True at the first check on a day other than the last checked one.
    /// </summary>
    public static bool IsDifferenceDayMission()
    {
        var today = DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString("MissionDay") == today)
        {
            return false;
        }
        PlayerPrefs.SetString("MissionDay", today);
        return true;
    }
}
