/*
 * Fills one quest row with its title, gold reward and progress, and enables the claim button and
 * gold icon only when progress reaches the target.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class ListQuestItem : AddComponent.ListItemBase
{
	[SerializeField]
	private TextMeshProUGUI _title = null;
	[SerializeField]
	private Button _claim = null;
	[SerializeField]
	private TextMeshProUGUI _completed = null;

	[SerializeField]
	private Image _progress = null;

	[SerializeField]
	private Button _goldIcon = null;

	public void SetQuest(BaseQuestInfo item) 
	{
		_title.text             = item.title;
		// Every row starts in the disabled look, so a reused row never keeps an earlier quest's
		// enabled claim button.
		_claim.interactable     = false;
		_claim.GetComponentInChildren<TextMeshProUGUI>().text = item.gold.ToString("N0");
		_claim.GetComponentInChildren<TextMeshProUGUI>().color = new Color(124.0f / 255.0f, 144.0f / 255.0f, 166.0f / 255.0f, 1.0f);
		_goldIcon.interactable  = false;
		_completed.text         = item.current.ToString("N0") + "/" + item.target.ToString("N0");
		float percent           = item.current / item.target;
		_progress.fillAmount    = percent;

		// With current 10 and target 10, percent is 1, so the row becomes claimable.
		if (percent >= 1.0f) {
			_claim.interactable = true;
			_claim.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
			_goldIcon.interactable = true;
		}
	}
}
