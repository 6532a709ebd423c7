/*
 * Keeps the player's gold and ruby balance through a lazily created singleton that forwards every
 * read and change to PlayerPrefsManager. The withdraw methods check the balance first and report
 * through an optional callback. They return STATUS_NOT_ENOUGH and leave the balance alone, or
 * deduct and return STATUS_SUCCESS.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MoneySystem
{
    public const int STATUS_SUCCESS = 0;
    public const int STATUS_NOT_ENOUGH = 1;
    public const int STATUS_FAILED = 2;

    private static MoneySystem instance;

    public static MoneySystem Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new MoneySystem();
            }

            return instance;
        }
    }

    public void AddGolds(int amounts)
    {
        PlayerPrefsManager.AddGolds(amounts);
    }

    public void AddRubys(int amounts)
    {
        PlayerPrefsManager.AddRubys(amounts);
    }

    public int GetCurrentGolds()
    {
        return PlayerPrefsManager.GetGolds();
    }

    public int GetCurrentRubys()
    {
        return PlayerPrefsManager.GetRubys();
    }

    public void WithdrawGolds(int amount, Action<Response> OnWithdrawCompleted)
    {
        int currentGolds = GetCurrentGolds();
        // An amount equal to the balance succeeds and leaves zero. For example, with 100 golds,
        // amount 100 succeeds and amount 101 does not.
        if (amount > currentGolds)
        {
            if (OnWithdrawCompleted != null)
            {
                // The callback is optional; with null, the caller gets no signal either way.
                OnWithdrawCompleted(new Response(STATUS_NOT_ENOUGH, string.Empty));
            }
            return;
        }

        PlayerPrefsManager.AddGolds(-amount);
        if (OnWithdrawCompleted != null)
        {
            OnWithdrawCompleted(new Response(STATUS_SUCCESS, string.Empty));
        }
    }

    public void WithdrawRubys(int amount, Action<Response> OnWithdrawCompleted)
    {
        int currentGolds = GetCurrentRubys();
        if (amount > currentGolds)
        {
            if (OnWithdrawCompleted != null)
            {
                OnWithdrawCompleted(new Response(STATUS_NOT_ENOUGH, string.Empty));
            }
            return;
        }

        PlayerPrefsManager.AddRubys(-amount);
        if (OnWithdrawCompleted != null)
        {
            OnWithdrawCompleted(new Response(STATUS_SUCCESS, string.Empty));
        }
    }

    public void WithdrawOpCoin(OpCoin opCoin, Action<Response> OnWithdrawCompleted)
    {
        int currentGolds = GetCurrentGolds();
        int currentRubys = GetCurrentRubys();
        // Both balances are checked before either is deducted, so a shortfall in one currency
        // leaves both untouched. For example, 100 golds and 5 rubies against a cost of 50 golds
        // and 10 rubies returns STATUS_NOT_ENOUGH with nothing taken.
        if (opCoin.gold > currentGolds || opCoin.ruby > currentRubys)
        {
            if (OnWithdrawCompleted != null)
            {
                OnWithdrawCompleted(new Response(STATUS_NOT_ENOUGH, string.Empty));
            }
            return;
        }

        PlayerPrefsManager.AddGolds(-opCoin.gold);
        PlayerPrefsManager.AddRubys(-opCoin.ruby);
        if (OnWithdrawCompleted != null)
        {
            OnWithdrawCompleted(new Response(STATUS_SUCCESS, string.Empty));
        }
    }
}
