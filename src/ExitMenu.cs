/*
 * Exit dialog opened through the static Show, which also logs an exit event. Its rate button logs
 * a click and opens the store listing for this app's identifier, and its quit button closes the
 * dialog and quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitMenu : Dialog<ExitMenu>
{
    public Button buttonRate;
	public Button buttonQuit;
	

	private void Start()
	{
        if (buttonRate != null)
		    buttonRate.onClick.AddListener(Rate);
		if (buttonQuit != null)
		    buttonQuit.onClick.AddListener(Quit);
	}

	public static void Show()
	{
		ExitMenu.Open();
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_EXIT);
	}

	public static void Hide()
	{
		ExitMenu.Close();
	}

	public void Quit()
	{
		ExitMenu.Close();
		Application.Quit();
	}

	private void Rate()
	{
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_EXIT_RATE_CLICK);
		Application.OpenURL("market://details?id=" + Application.identifier);
		ExitMenu.Close();
	}

	/// <summary>
	/// Left empty, so the back key does nothing while this dialog is open.
	/// </summary>
	public override void OnBackPressed()
	{
	}
}
