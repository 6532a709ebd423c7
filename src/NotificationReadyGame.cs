/*
 * Plays a countdown dialog before play. ShowUp opens the dialog and runs CountNumber on its
 * instance, so a caller can yield on ShowUp to wait for the whole sequence. Number sprites 2, 1
 * and 0 show at 0.8-second steps, each with its own sound. Then the ShowUp animation plays with a
 * fourth sound, and the dialog closes.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class NotificationReadyGame : Dialog<NotificationReadyGame>
{
	[Header("References")]
	public Image imageTextNotification;
	[Header("Image Text Number")]
	public Sprite[] imageTextNumbers;
	[Header("Sounds")]
	public AudioClipExtend[] readySounds;

	private CanvasGroup canvasGroup;
	private Animator animator;
	
	protected override void Awake()
	{
		base.Awake();

		// Components are cached on Instance, which the static methods read.
		Dialog<NotificationReadyGame>.Instance.canvasGroup = Dialog<NotificationReadyGame>.Instance.GetComponent<CanvasGroup>();
		Dialog<NotificationReadyGame>.Instance.animator = Dialog<NotificationReadyGame>.Instance.GetComponent<Animator>();
	}

	public static IEnumerator ShowUp()
	{
		Dialog<NotificationReadyGame>.Open();
		yield return Dialog<NotificationReadyGame>.Instance.StartCoroutine(CountNumber());
	}

	private static IEnumerator CountNumber()
	{
		Dialog<NotificationReadyGame>.Instance.canvasGroup.alpha = 1f;
		Dialog<NotificationReadyGame>.Instance.imageTextNotification.gameObject.SetActive(true);

		float intervalCountNumber = 0.8f;
		// readySounds needs at least four entries and imageTextNumbers at least three, since
		// indices 0 to 3 and 0 to 2 are read.
		AudioClipExtend[] sounds = Dialog<NotificationReadyGame>.Instance.readySounds;
		ShowNumberImage(2, intervalCountNumber);
		SoundManager.Instance.PlaySound(sounds[2].clip, sounds[2].volumeScale);
		yield return new WaitForSeconds(intervalCountNumber);
		ShowNumberImage(1, intervalCountNumber);
		SoundManager.Instance.PlaySound(sounds[1].clip, sounds[1].volumeScale);
		yield return new WaitForSeconds(intervalCountNumber);
		ShowNumberImage(0, intervalCountNumber);
		SoundManager.Instance.PlaySound(sounds[0].clip, sounds[0].volumeScale);
		yield return new WaitForSeconds(intervalCountNumber);

		Dialog<NotificationReadyGame>.Instance.animator.Play("ShowUp", -1, 0);
		SoundManager.Instance.PlaySound(sounds[3].clip, sounds[3].volumeScale);
		// After 3 x 0.8 = 2.4 seconds of numbers, this waits the clip length plus one second, such
		// as 3 seconds for a 2-second clip.
		yield return new WaitForSeconds(Dialog<NotificationReadyGame>.Instance.animator.GetCurrentAnimatorStateInfo(0).length + 1f);
		NotificationReadyGame.Hide();
	}

	/// <summary>
	/// The zero-length tweens snap alpha and scale back to full so each number starts visible; the
	/// fade lasts one step, so each number vanishes as the next appears.
	/// </summary>
	private static void ShowNumberImage(int index, float fadeoutDuration)
	{
		Dialog<NotificationReadyGame>.Instance.imageTextNotification.DOFade(1f, 0);
		Dialog<NotificationReadyGame>.Instance.imageTextNotification.rectTransform.DOScale(Vector3.one, 0);

		Dialog<NotificationReadyGame>.Instance.imageTextNotification.sprite = Dialog<NotificationReadyGame>.Instance.imageTextNumbers[index];
		Dialog<NotificationReadyGame>.Instance.imageTextNotification.DOFade(0, fadeoutDuration);
		Dialog<NotificationReadyGame>.Instance.imageTextNotification.rectTransform.DOScale(Vector3.zero, fadeoutDuration);
	}

	public static void Hide()
	{
		//Close dialog when we're ready to play
		Dialog<NotificationReadyGame>.Close();
	}

	/// <summary>
	/// Left empty, so back presses are ignored during the countdown.
	/// </summary>
	public override void OnBackPressed()
	{

	}

	protected override void OnDestroy()
	{
		base.StopAllCoroutines();
	}
}
