/*
 * Shows a victory dialog. ShowUp opens it, moves its particle system to the Camera sorting layer,
 * plays the ShowUp animation and closes the dialog after the clip length plus two seconds; callers
 * can yield on ShowUp to wait.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class NotificationVictory : Dialog<NotificationVictory>
{
	private CanvasGroup canvasGroup;
	private Animator animator;
	private ParticleSystem starField;
	
	protected override void Awake()
	{
		base.Awake();

		// Components are read once and cached on Instance; starField is the first ParticleSystem
		// among the children.
		Dialog<NotificationVictory>.Instance.canvasGroup = Dialog<NotificationVictory>.Instance.GetComponent<CanvasGroup>();
		Dialog<NotificationVictory>.Instance.animator = Dialog<NotificationVictory>.Instance.GetComponent<Animator>();
		Dialog<NotificationVictory>.Instance.starField = Dialog<NotificationVictory>.Instance.GetComponentInChildren<ParticleSystem>();
	}

	public static IEnumerator ShowUp()
	{
		Dialog<NotificationVictory>.Open();

		Dialog<NotificationVictory>.Instance.starField.GetComponent<Renderer>().sortingLayerName = "Camera";

		yield return Dialog<NotificationVictory>.Instance.StartCoroutine(CountNumber());
	}

	private static IEnumerator CountNumber()
	{
		Dialog<NotificationVictory>.Instance.canvasGroup.alpha = 1f;

		Dialog<NotificationVictory>.Instance.animator.Play("ShowUp", -1, 0);
		yield return new WaitForSeconds(Dialog<NotificationVictory>.Instance.animator.GetCurrentAnimatorStateInfo(0).length + 2f);
		NotificationVictory.Hide();
	}

	public static void Hide()
	{
		Dialog<NotificationVictory>.Close();
	}

	/// <summary>
	/// Empty, so back presses do nothing while the dialog shows.
	/// </summary>
	public override void OnBackPressed()
	{
		
	}
}
