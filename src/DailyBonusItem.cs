/*
 * Displays one day of a daily bonus: a day title, a checked mark, and reward text built from
 * opCoin. Any unassigned UI reference is skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DailyBonusItem : MonoBehaviour 
{
    public Image icon;
    public Image checkedIcon;
    public TextMeshProUGUI day;
    public TextMeshProUGUI reward;
    public OpCoin opCoin = new OpCoin();

    public void Checked(bool isChecked)
    {
        if(checkedIcon != null)
        {
            checkedIcon.gameObject.SetActive(isChecked);
        }

        if(reward != null)
        {
            // With no rubies only gold shows, with no gold only rubies, otherwise both on two
            // lines. For example, gold 100 and ruby 0 gives "+100", and both zero gives "+0".
            if (opCoin.ruby <= 0)
            {
                reward.text = string.Format("+{0}", opCoin.gold);
            }
            else if (opCoin.gold <= 0)
            {
                reward.text = string.Format("+{0}", opCoin.ruby);
            }
            else
            {
                reward.text = string.Format("+{0} golds\n+{1} rubys", opCoin.gold, opCoin.ruby);
            }
        }
    }

    public void SetTitle(string title)
    {
        if(day != null)
        {
            day.text = title;
        }
    }
}
