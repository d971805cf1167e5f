using System;
using UnityEngine;

/// <summary>
/// The coin balance, kept in PlayerPrefs; onBalanceChanged is raised after every change.
/// </summary>
public class CurrencyManager
{
    private const string KEY_BALANCE = "coin_balance";

    public static event Action onBalanceChanged;

    public static int GetBalance()
    {
        return PlayerPrefs.GetInt(KEY_BALANCE, 0);
    }

    public static void CreditBalance(int amount)
    {
        CreditBalance(amount, string.Empty);
    }

    public static void CreditBalance(int amount, string source)
    {
        Debug.Log("CreditBalance:" + amount + ",source:" + source);
        SetBalance(GetBalance() + amount);
    }

    /// <summary>
    /// Returns false and leaves the balance as it is when it is less than amount.
    /// </summary>
    public static bool DebitBalance(int amount)
    {
        int balance = GetBalance();
        if (balance < amount)
        {
            return false;
        }
        SetBalance(balance - amount);
        return true;
    }

    private static void SetBalance(int balance)
    {
        PlayerPrefs.SetInt(KEY_BALANCE, balance);
        PlayerPrefs.Save();
        if (onBalanceChanged != null)
        {
            onBalanceChanged();
        }
    }
}
