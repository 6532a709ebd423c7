/*
 * Shows music and sound switches plus back and sign-in buttons. A switch that is on means muted:
 * toggling stores a volume of 0 or 1 and broadcasts the change. Each toggle also appends "m" or
 * "s" to a running string. Every frame, Update compares that string with two code strings read
 * from remote settings at Start, and a match clears the string and grants currency or marks stage
 * 99 complete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public partial class SettingMenu : Dialog<SettingMenu>
{
    [Header("Buttons")]
    public Button buttonBack;
    public Button buttonLoginGooglePlay;

    [Header("Sounds")]
    public Switch musicSwitch;
    public Switch soundSwitch;

    string hackingStr = string.Empty;
    string hackCoins = string.Empty;
    string hackLevel = string.Empty;

    void Start()
    {
        if (buttonBack != null)
        {
            buttonBack.onClick.AddListener(Close);
        }
        // A switch that is on means a volume of 0, so any stored volume of 0 or below shows as on.
        musicSwitch.isOn = PlayerPrefsManager.GetMusicVolume() <= 0;
        soundSwitch.isOn = PlayerPrefsManager.GetSoundVolume() <= 0;
        musicSwitch.onValueChanged.AddListener(OnMusicToggle);
        soundSwitch.onValueChanged.AddListener(OnSoundToggle);

        buttonLoginGooglePlay.onClick.AddListener(OnClickButtonLoginGooglePlay);
        hackCoins = RemoteSettingsConfig.HackCoins;
        hackLevel = RemoteSettingsConfig.HackLevel;
    }
    public static void Show()
    {
        Open();
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_SETTINGS);
    }

    public static void Hide()
    {
        Close();
    }

    private void OnMusicToggle(bool isOn)
    {
        var volume = isOn ? 0 : 1;
        // The stored value is written only when it changes, but the change event fires on every
        // toggle.
        if (PlayerPrefsManager.GetMusicVolume() != volume)
        {
            PlayerPrefsManager.SetMusicVolume(volume);
        }
        hackingStr += "m";
        GlobalEventsTrigger.OnMusicVolumeChangedTrigger(volume);
    }

    private void OnSoundToggle(bool isOn)
    {
        var volume = isOn ? 0 : 1;
        if (PlayerPrefsManager.GetSoundVolume() != volume)
        {
            PlayerPrefsManager.SetSoundVolume(volume);
        }
        hackingStr += "s";
        GlobalEventsTrigger.OnSoundVolumeChangedTrigger(volume);
    }

    void OnClickButtonLoginGooglePlay()
    {
        Debug.Log("OnClickButtonLoginGooglePlay");
    }

    void Update()
    {
        // The running string only grows until a match clears it. Once it stops being a prefix of a
        // code, it can never equal that code for the life of this instance.
        if (!TextUtil.Empty(hackCoins) &&
            hackCoins.Equals(hackingStr))
        {
            hackingStr = string.Empty;
            Debug.Log("Hack money success");
            MoneySystem.Instance.AddGolds(1000000);
            MoneySystem.Instance.AddRubys(10000);
        }
        if (!TextUtil.Empty(hackLevel) &&
            hackLevel.Equals(hackingStr))
        {
            hackingStr = string.Empty;
            Debug.Log("Hack unlock stage success");
            PlayerPrefsManager.SetCompletedStage(99);
        }
    }
}
