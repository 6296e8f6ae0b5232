/*
 * Keeps the music and sound switches in PlayerPrefs, stored as 1 for on and 0 for off; a key never
 * written reads as 1.
 */
using UnityEngine;

/// <summary>
/// 本地设置：音乐与音效开关，默认打开
/// </summary>
public static class PlayerPrefsTools
{
    private const string KEY_MUSIC_SWITCH = "MusicSwitch";
    private const string KEY_SOUND_SWITCH = "SoundSwitch";

    public static bool MusicSwitchIsOn
    {
        get { return PlayerPrefs.GetInt(KEY_MUSIC_SWITCH, 1) == 1; }
    }

    public static bool SoundSwitchIsOn
    {
        get { return PlayerPrefs.GetInt(KEY_SOUND_SWITCH, 1) == 1; }
    }

    public static void SetMusicSwitch(bool isOn)
    {
        PlayerPrefs.SetInt(KEY_MUSIC_SWITCH, isOn ? 1 : 0);
        // Saved at once, so the change lasts even if the app stops before Unity's own save on
        // quit.
        PlayerPrefs.Save();
    }

    public static void SetSoundSwitch(bool isOn)
    {
        PlayerPrefs.SetInt(KEY_SOUND_SWITCH, isOn ? 1 : 0);
        PlayerPrefs.Save();
    }
}
