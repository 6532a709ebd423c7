/*
 * Shows the daily bonus dialog for a given day. It ticks the day items up to the current one,
 * shows that item's icon and reward text, credits its gold and ruby through MoneySystem, and logs
 * an analytics event. Show opens the dialog before PlayBonus runs, so the shared Instance exists.
 * Hide closes it and raises EventDailyBonusDone for listeners.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using System.Collections.Generic;

public class DailyBonusMenu : Dialog<DailyBonusMenu> {
    #region Redefine original component
    public TextMeshProUGUI rewardedTitle;
    public Image rewardedImage;
    public TextMeshProUGUI rewardedText;
    public DailyBonusItem[] items;
    #endregion

    public static void Show(int dayX, bool isFirstBonus) {
        Open();
        Instance.PlayBonus(dayX, isFirstBonus);
    }

    public void Hide() {
        Close();
        EventDailyBonusDone e = new EventDailyBonusDone();
        EventManager.Instance.TriggerEvent(e);
    }

    #region For firebase analytics
    private List<Parameter> parameters = new List<Parameter>();
    #endregion

    private void PlayBonus(int dayX, bool isFirstBonus) {
        #region Start event tracking
        parameters.Add(new Parameter("day", (long)dayX));
        parameters.Add(new Parameter("is_first_day", isFirstBonus.ToString()));
        #endregion

        // The day wraps around the item count: with 7 items, day 9 gives index 2, so items 0 to 2
        // are ticked.
        int index = dayX % items.Length;

        for (int i = 0; i < items.Length; i++) {
            items[i].Checked(i <= index);
        }

        DailyBonusItem item = items[index];
        rewardedImage.sprite = item.icon.sprite;
        string s = string.Empty;
        // A single currency shows only its amount, so gold 100 and ruby 0 gives "+100". With both
        // at zero, the first branch shows "+0".
        if (item.opCoin.ruby <= 0)
            s = string.Format("+{0}", item.opCoin.gold);
        else if (item.opCoin.gold <= 0)
            s = string.Format("+{0}", item.opCoin.ruby);
        else s = string.Format("+{0} golds\n+{1} ruby", item.opCoin.gold, item.opCoin.ruby);
        rewardedText.text = s;
        if (item.opCoin.gold > 0) MoneySystem.Instance.AddGolds(item.opCoin.gold);
        if (item.opCoin.ruby > 0) MoneySystem.Instance.AddRubys(item.opCoin.ruby);
        #region End event tracking
        parameters.Add(new Parameter("rewarded", string.Format("{0} golds and {1} ruby", item.opCoin.gold, item.opCoin.ruby)));
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_DAILY_BONUS, parameters.ToArray());
        #endregion
    }

    /// <summary>
    /// Empty override, so the back button does not close this dialog.
    /// </summary>
    public override void OnBackPressed() {
    }

    public override void OnDialogBecameVisible() {
        base.OnDialogBecameVisible();

        GetComponent<Canvas>().sortingOrder = 100;
    }
}
