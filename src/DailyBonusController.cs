/*
 * On start, grants at most one daily bonus per calendar day. It keeps a streak count and the last
 * claim day in PlayerPrefsManager, and opens DailyBonusMenu half a second later.
 */
using UnityEngine;
using System;
using System.Collections;

public class DailyBonusController : MonoBehaviour {

    void Start () {
        int dailyBonusCount = PlayerPrefsManager.GetInt("daily_bonus", 0);
        bool isFirstBonus = dailyBonusCount == 0;
        string preDailyBonusDayString = PlayerPrefsManager.GetString("daily_bonus_day", string.Empty);
        string currentDayString = DateTime.Now.ToString("MMddyyyy");
        if (preDailyBonusDayString.Equals(currentDayString))
        {
            return;
        }
        if (!TextUtil.Empty(preDailyBonusDayString))
        {
            DateTime preDailyBonusDay = DateTime.ParseExact(preDailyBonusDayString, "MMddyyyy", null);
            // The stored day parses as midnight, so a claim yesterday gives Days 1 and keeps the
            // streak; a claim two days ago gives 2 and restarts it.
            if ((DateTime.Now - preDailyBonusDay).Days > 1)
            {
                dailyBonusCount = 0;
            }
        }
        PlayerPrefsManager.SetInt("daily_bonus", dailyBonusCount + 1);
        PlayerPrefsManager.SetString("daily_bonus_day", currentDayString);
        // Passes the count from before the increment, so a fresh streak shows 0.
        StartCoroutine(ShowDialog(dailyBonusCount, isFirstBonus));
    }

    IEnumerator ShowDialog(int dailyBonusCount, bool isFirstBonus)
    {
        yield return new WaitForSeconds(0.5f);
        DailyBonusMenu.Show(dailyBonusCount, isFirstBonus);
    }
}
