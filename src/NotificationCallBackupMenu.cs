/*
 * Opens a dialog and closes it three seconds later through Invoke, which finds Hide by its name
 * string.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationCallBackupMenu : Dialog<NotificationCallBackupMenu>
{
	public static void Show()
	{
		Dialog<NotificationCallBackupMenu>.Open();
		Dialog<NotificationCallBackupMenu>.Instance.HideMenu();
	}

	void HideMenu()
	{
		Invoke("Hide", 3f);
	}

	public void Hide()
	{
		Dialog<NotificationCallBackupMenu>.Close();
	}
}
