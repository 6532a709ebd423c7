/*
 * Shows one DialogScript with a message and reports back when the player closes it. ShowDialog
 * points the dialog's completion at OnDialogCompleted, which hides the dialog and passes it to the
 * stored callback.
 */
using UnityEngine;
using System;

public class DialogController : InstanceManager <DialogController> {

	public DialogScript dialog;

	public Action <DialogScript> OnDialogBecameInvisible;

	public void ShowDialog(string message, Action<DialogScript> OnDialogBecameInvisible)
	{
		if (dialog.gameObject.activeInHierarchy == false)
		{
			dialog.gameObject.SetActive(true);

			dialog.SetMessage(message);

			dialog.OnDialogCompleted = OnDialogCompleted;
		}

		// This is stored even when the dialog was already open, so a second call replaces the
		// callback but keeps the first message on screen.
		this.OnDialogBecameInvisible = OnDialogBecameInvisible;
	}

	private void OnDialogCompleted(DialogScript obj)
	{
		if (dialog.gameObject.activeInHierarchy == true)
			dialog.gameObject.SetActive(false);

		if (OnDialogBecameInvisible != null)
			OnDialogBecameInvisible(dialog);
	}
}
