/*
 * A pause dialog with resume and quit buttons and mute switches for music and sound. Resume closes
 * the dialog and unpauses the game. Quit asks for confirmation, then closes and passes a MainMenu
 * intent to the game player manager's finish-level ads.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PauseMenu : Dialog<PauseMenu>
{
	[Header("Buttons")]
	public Button buttonResume;
	public Button buttonQuit;

	[Header("Sounds")]
	public Switch musicSwitch;
	public Switch soundSwitch;

	void Start()
	{
		if (buttonResume != null)
		{
			buttonResume.onClick.AddListener(Resume);
		}
		if (buttonQuit != null)
		{
			buttonQuit.onClick.AddListener(OnQuitPressed);
		}

		// A switch that is on means muted, so a volume of 0 or less turns it on. The listeners are
		// added afterwards, so these assignments cannot reach the toggle handlers.
		musicSwitch.isOn = PlayerPrefsManager.GetMusicVolume() <= 0;
		soundSwitch.isOn = PlayerPrefsManager.GetSoundVolume() <= 0;

		musicSwitch.onValueChanged.AddListener(OnMusicToggle);
		soundSwitch.onValueChanged.AddListener(OnSoundToggle);
	}

	public static void Show()
	{
		Dialog<PauseMenu>.Open();

		OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_PAUSE);
	}

	public static void Hide()
	{
		Dialog<PauseMenu>.Close();
	}

	void OnMusicToggle(bool isOn)
	{
		// Turning the switch on with a stored volume of 1 saves 0; the event is raised even when
		// nothing changed.
		int volume = isOn ? 0 : 1;
		if (PlayerPrefsManager.GetMusicVolume() != volume)
		{
			PlayerPrefsManager.SetMusicVolume(volume);
		}
			
		GlobalEventsTrigger.OnMusicVolumeChangedTrigger(volume);
	}

	void OnSoundToggle(bool isOn)
	{
		int volume = isOn ? 0 : 1;
		if (PlayerPrefsManager.GetSoundVolume() != volume)
		{
			PlayerPrefsManager.SetSoundVolume(volume);
		}

		GlobalEventsTrigger.OnSoundVolumeChangedTrigger(volume);
	}

	public void OnQuitPressed()
	{
		new DialogBuilder().SetTitle("NOTICE")
			.SetMessage("You'll lost all gems and score on game!\nStill want to give up?")
			.SetOnPositiveButtonClick(OnClickedPopupOK)
			.SetOnNegativeButtonClick(OnClickedPopupClose)
			.Show();
	}

	void OnClickedPopupClose()
	{
	}

	void OnClickedPopupOK()
	{
		Dialog<PauseMenu>.Close();
		Finder.Instance.gamePlayerManager.ShowFinishLevelAds(new Intent("MainMenu"));
	}

	void Resume()
	{
		Dialog<PauseMenu>.Close();

		// Resume also runs from the back button, and this check lets it work with no game player
		// manager.
		if (Finder.Instance.gamePlayerManager != null)
		{
			Finder.Instance.gamePlayerManager.Pause(false);
		}
	}

	public override void OnBackPressed()
	{
		Resume();
	}
}
