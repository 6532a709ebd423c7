/*
 * Shared top bar whose four buttons forward clicks to Action fields that the owning menu assigns,
 * and whose gold and ruby labels mirror MoneySystem. Button listeners are added once in Awake.
 * Start subscribes to currency-change events and fills the labels, and OnDestroy clears the
 * actions and unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class TopBarMenu : MonoBehaviour {
	/// <summary>
	/// Any of these may be null, and then the click does nothing. Menus overwrite them when they
	/// set up, so the last assignment wins.
	/// </summary>
	public Action BtnLeftAction, BtnRubyAction, BtnGoldAction, BtnRightAction;

	public TextMeshProUGUI barTitle;

	public Button buttonLeft;
	public Button buttonGold;
	public Button buttonRuby;
	public Button buttonRight;

	void Awake() {
		if (buttonLeft != null) {
			buttonLeft.onClick.AddListener(OnLeftButtonClick);
		}
		if (buttonGold != null) {
			buttonGold.onClick.AddListener(OnGoldButtonClick);
		}
		if (buttonRuby != null) {
			buttonRuby.onClick.AddListener(OnRubyButtonClick);
		}
		if (buttonRight != null) {
			buttonRight.onClick.AddListener(OnRightButtonClick);
		}
	}

	void Start() {
		EventManager.Instance.AddListener<OnGoldChange>(OnGoldChange);
		EventManager.Instance.AddListener<OnRubyChange>(OnRubyChange);

		Init();
	}

	void Init() {
		if (buttonGold != null) {
			buttonGold.GetComponentInChildren<TextMeshProUGUI>().text = MoneySystem.Instance.GetCurrentGolds().ToString("N0");
		}
		if (buttonRuby != null) {
			buttonRuby.GetComponentInChildren<TextMeshProUGUI>().text = MoneySystem.Instance.GetCurrentRubys().ToString("N0");
		}
	}

	/// <summary>
	/// Reads both balances from MoneySystem again, for use outside the change events.
	/// </summary>
	public void Refresh() {
		Init();
	}

	public void OnRubyButtonClick() {
		if (BtnRubyAction != null) {
			BtnRubyAction();
		}
	}

	public void OnGoldButtonClick() {
		if (BtnGoldAction != null) {
			BtnGoldAction();
		}
	}

	public void OnLeftButtonClick() {
		if (BtnLeftAction != null) {
			BtnLeftAction();
		}
	}

	public void OnRightButtonClick() {
		if (BtnRightAction != null) {
			BtnRightAction();
		}
	}

	public void SetTitle(string text) {
		if (barTitle != null) {
			barTitle.text = text;
		}
	}

	void OnDestroy() {
		BtnLeftAction = null;
		BtnRubyAction = null;
		BtnGoldAction = null;
		BtnRightAction = null;

		EventManager.Instance.RemoveListener<OnGoldChange>(OnGoldChange);
		EventManager.Instance.RemoveListener<OnRubyChange>(OnRubyChange);
	}

	void OnGoldChange(OnGoldChange parameters) {
		if (buttonGold != null) {
			// The true argument also finds an inactive label, so the text stays current while
			// hidden; Init uses the default lookup, which skips inactive children.
			buttonGold.GetComponentInChildren<TextMeshProUGUI>(true).text = MoneySystem.Instance.GetCurrentGolds().ToString("N0");
		}
	}

	void OnRubyChange(OnRubyChange parameters) {
		if (buttonRuby != null) {
			buttonRuby.GetComponentInChildren<TextMeshProUGUI>(true).text = MoneySystem.Instance.GetCurrentRubys().ToString("N0");
		}
	}
}
