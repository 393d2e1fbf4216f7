// Stand-ins for the audio device (SoundManager), the rewarded-ad service (GoogleMobileAdsBehaviour),
// analytics (FacebookTracking) and native sharing (ShareSupport): they record what the game asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SoundDuckingSetting
{
    DoNotDuck
}

public static class SoundManager
{
    public static bool sfxMuted;
    public static bool musicMuted;
    public static List<string> played = new List<string>();

    public static void PlaySFX(string clipName, bool loop = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 position = default(Vector3), Transform followTarget = null, SoundDuckingSetting ducking = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckSpeed = 1f)
    {
        if (!sfxMuted)
        {
            played.Add(clipName);
        }
    }

    public static void MuteSFX(bool mute = true)
    {
        sfxMuted = mute;
    }

    public static void MuteMusic(bool mute = true)
    {
        musicMuted = mute;
    }
}

// Rewarded ads: reports the reward earned, unless the host or a test makes the next ads fail.
public class GoogleMobileAdsBehaviour : MonoBehaviour
{
    public bool adFails;
    public int adsShown;

    public void ShowAdmobReward(Action<bool> onResult)
    {
        adsShown++;
        onResult(!adFails);
    }
}

public class FacebookTracking : MonoBehaviour
{
    public const string SHOP_TAP = "shop_tap";
    public const string GOLD2_TAP = "gold2_tap";
    public const string AD2_DONE = "ad2_done";
    public const string GOLD5_TAP = "gold5_tap";
    public const string AD5_DONE = "ad5_done";
    public const string FREECAT_TAP = "freecat_tap";

    public List<string> sent = new List<string>();

    public void SendFbEvent(string eventName)
    {
        sent.Add(eventName);
        Debug.Log("Tracking event: " + eventName);
    }
}

public class ShareSupport : MonoBehaviour
{
    public List<string> shared = new List<string>();

    public void ShareScreenshotWithText(string text)
    {
        shared.Add(text);
        Debug.Log("Share: " + text);
    }
}
