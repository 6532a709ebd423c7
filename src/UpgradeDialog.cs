using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Single shared dialog that shows an equipment level bar, three before-and-after power bars with
/// delta texts, the costs and two buttons. Show opens it, writes each argument and keeps the old
/// text wherever a given text is empty. It then adds one listener to each button. Hide removes
/// those listeners and closes it, so each Show should be followed by Hide before the next one.
/// </summary>
public class UpgradeDialog : Dialog<UpgradeDialog> {
	public TextMeshProUGUI dialogTitle;
	public TextMeshProUGUI weaponTitle;
	public Image weaponIcon;
	public Image weaponLevel;

	public TextMeshProUGUI PowerTitle1;
	public TextMeshProUGUI PowerTitle2;
	public TextMeshProUGUI PowerTitle3;

	public Image OldPowerLevel1;
	public Image NewPowerLevel1;
	public TextMeshProUGUI DeltaPowerLevel1;

	public Image OldPowerLevel2;
	public Image NewPowerLevel2;
	public TextMeshProUGUI DeltaPowerLevel2;

	public Image OldPowerLevel3;
	public Image NewPowerLevel3;
	public TextMeshProUGUI DeltaPowerLevel3;

	public Image Gold;
	public Image Ruby;

	public Button btnOK;
	public Button btnClose;

	internal static UpgradeDialog Show(string dialogTitle, string weaponTitle, Sprite weaponIcon, float weaponLevel, string powerTitle1, string powerTitle2, string powerTitle3, float oldPowerLevel1, float newPowerLevel1, string deltaPowerLevel1, float oldPowerLevel2, float newPowerLevel2, string deltaPowerLevel2, float oldPowerLevel3, float newPowerLevel3, string deltaPowerLevel3, string gold, string ruby, string positiveButtonText, UnityEngine.Events.UnityAction OnPositiveButtonClick, UnityEngine.Events.UnityAction OnNegativeButtonClick) {
		Open();
		if (!TextUtil.Empty(dialogTitle)) {
			Instance.dialogTitle.text = dialogTitle;
		}
		if (!TextUtil.Empty(weaponTitle)) {
			Instance.weaponTitle.text = weaponTitle;
		}
		Instance.weaponIcon.sprite = weaponIcon;
		// fillAmount is clamped by Unity to 0..1, so callers pass fractions.
		Instance.weaponLevel.fillAmount = weaponLevel;

		if (!TextUtil.Empty(powerTitle1)) {
			Instance.PowerTitle1.text = powerTitle1;
		}
		if (!TextUtil.Empty(powerTitle2)) {
			Instance.PowerTitle2.text = powerTitle2;
		}
		if (!TextUtil.Empty(powerTitle3)) {
			Instance.PowerTitle3.text = powerTitle3;
		}

		// Both currency icons are turned off first and turned on again only when they have text,
		// so a cost from an earlier Show does not remain.
		Instance.Gold.gameObject.SetActive(false);
		if (!TextUtil.Empty(gold)) {
			Instance.Gold.gameObject.SetActive(true);
			Instance.Gold.GetComponentInChildren<TextMeshProUGUI>().text = gold;
		}
		Instance.Ruby.gameObject.SetActive(false);
		if (!TextUtil.Empty(ruby)) {
			Instance.Ruby.gameObject.SetActive(true);
			Instance.Ruby.GetComponentInChildren<TextMeshProUGUI>().text = ruby;
		}
		// An exception from the label lookup is caught, so a button without a text child does not
		// stop the rest of Show.
		try {
			if (!TextUtil.Empty(positiveButtonText)) {
				Instance.btnOK.GetComponentInChildren<TextMeshProUGUI>().text = positiveButtonText;
			}
		} catch (System.Exception) {

		}
		Instance.OldPowerLevel1.fillAmount = oldPowerLevel1;
		Instance.OldPowerLevel2.fillAmount = oldPowerLevel2;
		Instance.OldPowerLevel3.fillAmount = oldPowerLevel3;

		Instance.NewPowerLevel1.fillAmount = newPowerLevel1;
		Instance.NewPowerLevel2.fillAmount = newPowerLevel2;
		Instance.NewPowerLevel3.fillAmount = newPowerLevel3;

		Instance.DeltaPowerLevel1.text = deltaPowerLevel1;
		Instance.DeltaPowerLevel2.text = deltaPowerLevel2;
		Instance.DeltaPowerLevel3.text = deltaPowerLevel3;

		// The OK listener does not hide the dialog itself; the caller's action must call Hide, as
		// ShopMenu's confirm does.
		Instance.btnOK.onClick.AddListener(delegate() {
			if (OnPositiveButtonClick != null) {
				OnPositiveButtonClick();
			}
		});

		// Close runs the optional callback first and then hides, which also clears both listeners.
		Instance.btnClose.onClick.AddListener(delegate() {
			if (OnNegativeButtonClick != null) {
				OnNegativeButtonClick();
			}
			Hide();
		});

		return Instance;
	}

	public static void Hide() {
		// Listeners are cleared before closing so the next Show starts with only its own actions.
		Instance.btnOK.onClick.RemoveAllListeners();
		Instance.btnClose.onClick.RemoveAllListeners();
		Close();
	}
}
