using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Money formatting and the permanent multiplier.
/// </summary>
public static class CommonMethods
{
    static readonly string[] Suffixes = { string.Empty, "K", "M", "B", "T" };

    public static int GetPermanentMultiplier()
    {
        return PlayerPrefs.GetInt(Constants.PERMANENT_MULTIPLIER, 1);
    }

    /// <summary>
    /// Short form with up to two decimals: 25 gives "25", 2880 gives "2.88K".
    /// </summary>
    public static string getFormattedMainAmount(double amount)
    {
        return shortForm(amount, "0.##");
    }

    /// <summary>
    /// Short form with up to one decimal: 2880 gives "2.9K".
    /// </summary>
    public static string getFormattedAmount(double amount)
    {
        return shortForm(amount, "0.#");
    }

    static string shortForm(double amount, string format)
    {
        int step = 0;
        while (Math.Abs(amount) >= 1000 && step < Suffixes.Length - 1)
        {
            amount /= 1000;
            step++;
        }
        return amount.ToString(format, CultureInfo.InvariantCulture) + Suffixes[step];
    }

    /// <summary>
    /// The exact amount with grouped thousands: 1234 gives "1,234", 1234.5 gives "1,234.50".
    /// </summary>
    public static string checkDecimalActualAmount(double amount)
    {
        return amount.ToString(amount == Math.Floor(amount) ? "#,0" : "#,0.00", CultureInfo.InvariantCulture);
    }
}
