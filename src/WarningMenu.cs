/*
 * Shows a short warning banner with fades. Show opens the dialog, fades it in over 0.6 seconds and
 * styles it green for Normal or red for Dangerous. Hide fades it out before closing. The images
 * and the text both follow the WarningType, with one text object for each type.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using System.Collections;

public class WarningMenu : Dialog<WarningMenu> 
{
	[Header ("References")]
	public TextMeshProUGUI txtMessageNormal;
	public TextMeshProUGUI txtMessageDangerous;
	public Image imageLine;
	public Image[] imageArrow;

	[Header ("Line Reds")]
	public Sprite lineRed;
	public Sprite arrowRed;

	[Header ("Line Greens")]
	public Sprite lineGreen;
	public Sprite arrowGreen;

	private CanvasGroup canvasGroup;
	
	protected override void Awake ()
	{
		base.Awake ();
		// Alpha starts at 0, so the first Show fades in from invisible.
		Instance.canvasGroup = Instance.GetComponent<CanvasGroup>();
		Instance.canvasGroup.alpha = 0f;
	}

	public static void Show( string message, WarningType type)
	{
		Open ();

		// A close still pending from an earlier Hide is stopped with its fade, so it cannot close
		// this warning.
		Instance.StopAllCoroutines();
		Instance.canvasGroup.DOKill();
		Instance.canvasGroup.DOFade(1f, 0.6f);

		ChangeWarningImageAppearByType (type, message);
		SetText (type, message);
	}

	static void ChangeWarningImageAppearByType (WarningType type, string message)
	{
		switch (type) 
		{
		// Any other type leaves the sprites from the previous warning in place.
		case WarningType.Normal:
			ChangeImageArrow(Instance.arrowGreen);
			Instance.imageLine.sprite = Instance.lineGreen;
			break;
		case WarningType.Dangerous:
			ChangeImageArrow(Instance.arrowRed);
			Instance.imageLine.sprite = Instance.lineRed;
			break;
		}
	}

	static void SetText (WarningType type, string message)
	{
		TextMeshProUGUI txtMessage = null;

        // Both texts are hidden first, so a type that matches neither case returns below with no
        // text shown.
        Instance.txtMessageNormal.gameObject.SetActive(false);
        Instance.txtMessageDangerous.gameObject.SetActive(false);

        switch (type)
		{
		case WarningType.Normal:
            txtMessage = Instance.txtMessageNormal;
			break;
		case WarningType.Dangerous:
            txtMessage = Instance.txtMessageDangerous;
			break;
		}

        if (txtMessage == null)
        {
            return;
        }

        // Jumps to 1.5 scale at once, then shrinks to normal size over 0.3 s as a pop-in.
        txtMessage.rectTransform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0f);
		txtMessage.gameObject.SetActive(true);
		txtMessage.text = message;
        txtMessage.rectTransform.DOScale(Vector3.one, 0.3f);
    }

	static void ChangeImageArrow( Sprite sprite )
	{
		for (int i = 0; i < Instance.imageArrow.Length; i++) 
		{
			Instance.imageArrow[i].sprite = sprite;
		}
	}

	public static void Hide()
	{
		Instance.StartCoroutine (CloseWarning ());
	}

	static IEnumerator CloseWarning ()
	{
		Instance.canvasGroup.DOFade(0f, 0.6f);
		// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the close waits until time
		// runs again.
		yield return new WaitForSeconds(0.6f);
		Close ();
	}

	public override void OnBackPressed ()
	{}
}
