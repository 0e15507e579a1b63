/*
 * Exposes three on/off preferences (sound, music and notifications) as static properties stored
 * through PlayerPrefsX, each reading true when nothing has been saved. Every setter saves the
 * value and then raises its own event with the new value, even if it did not change; sound changes
 * are announced on SFXToggleEvent. The class is marked obsolete in favour of Alvotia.Settings, so
 * code that uses it compiles with a warning.
 */
using UnityEngine;
using WELRIVEX;

[System.Obsolete( "Use class Alvotia.Settings" )]
public static class SettingsData
{
    private const string KEY_Save_Sound = "set_sound";
    private const string KEY_Save_Music = "set_music";
    private const string KEY_Save_Notifications = "set_notifications";
    public static event SettingToggleHandler MusicToggleEvent;
    public static event SettingToggleHandler SFXToggleEvent;
    public static event SettingToggleHandler NotificationToggleEvent;

    public delegate void SettingToggleHandler(bool isOn);

    public static bool IsSoundOn
    {
        get { return PlayerPrefsX.GetBool(KEY_Save_Sound, true); }
        set {
            PlayerPrefsX.SetBool(KEY_Save_Sound, value);
            if (SFXToggleEvent != null) SFXToggleEvent(value);
        }
    }

    public static bool IsMusicOn
    {
        get { return PlayerPrefsX.GetBool(KEY_Save_Music, true); }
        set {
            PlayerPrefsX.SetBool(KEY_Save_Music, value);
            if (MusicToggleEvent != null) MusicToggleEvent(value);
        }
    }

    public static bool IsNotificationsOn
    {
        get { return PlayerPrefsX.GetBool(KEY_Save_Notifications, true); }
        set {
            PlayerPrefsX.SetBool(KEY_Save_Notifications, value);
            if (NotificationToggleEvent != null) NotificationToggleEvent(value);
        }
    }
}
