/*
 * Shows a single message dialog. isShow stops repeated Show calls from opening it again, so those
 * calls only replace the text.
 */
using Firebase.Analytics;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class NotificationMenu : Dialog<NotificationMenu>
{
	public TextMeshProUGUI txtMessage;


	private bool isShow = false;

	public static void Show(string message)
	{
		if (Dialog<NotificationMenu>.Instance == null || !Dialog<NotificationMenu>.Instance.isShow)
		{
			Dialog<NotificationMenu>.Open();
		}
		Dialog<NotificationMenu>.Instance.isShow = true;
		if (Dialog<NotificationMenu>.Instance.txtMessage == null) { return;}
		Dialog<NotificationMenu>.Instance.txtMessage.text = message;
	}

	public static void Show(string message, bool IsAutoHide)
	{
		Show(message);
		// Cancels every pending Invoke on the dialog, so a new call drops an earlier auto-hide
		// before it may schedule a fresh one-second close.
		Dialog<NotificationMenu>.Instance.CancelInvoke();
		if (IsAutoHide)
		{
			Dialog<NotificationMenu>.Instance.Invoke("CloseDialog", 1f);
		}
	}


	private void CloseDialog()
	{
		if (Dialog<NotificationMenu>.Instance != null)
		{
			isShow = false;
			Dialog<NotificationMenu>.Close();
		}
	}


	public static void Hide()
	{
		if (Dialog<NotificationMenu>.Instance != null)
		{
			Dialog<NotificationMenu>.Instance.isShow = false;
			Dialog<NotificationMenu>.Close();
		}
	}
}
