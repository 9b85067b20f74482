using System;
using System.Collections.Generic;
using System.Globalization;
using Random = UnityEngine.Random;

/// <summary>
/// Number and time formats for labels, and a list shuffle. Every helper is an extension method, so
/// it can be called as value.Helper() or Utilities.Helper(value).
/// </summary>
public static class Utilities
{
    /// <summary>
    /// Suffixes for each power of 1000: k, M, B, T, then aa, ab ... az, ba ... (aa is 1e15).
    /// </summary>
    private static readonly string[] shortSuffixes = { "", "k", "M", "B", "T" };

    /// <summary>
    /// Shows up to "decimals" decimals and drops trailing zeros: 3.5 gives "3.5", 1234567 with 2
    /// gives "1.23M", 9.99e92 gives "999az".
    /// </summary>
    public static string NiceCurrencyFormat(this double value, int decimals = 1)
    {
        int tier = 0;
        double shortValue = value;
        while (Math.Abs(shortValue) >= 1000)
        {
            shortValue /= 1000;
            tier++;
        }

        string suffix;
        if (tier < shortSuffixes.Length)
        {
            suffix = shortSuffixes[tier];
        }
        else
        {
            int letters = tier - shortSuffixes.Length;
            suffix = ((char)('a' + letters / 26)).ToString() + (char)('a' + letters % 26);
        }

        string format = decimals > 0 ? "0." + new string('#', decimals) : "0";
        return shortValue.ToString(format, CultureInfo.InvariantCulture) + suffix;
    }

    public static string NiceFormat(this double value)
    {
        return value.NiceCurrencyFormat();
    }

    public static string NiceFormatCPS(this double value)
    {
        return value.NiceCurrencyFormat();
    }

    /// <summary>
    /// The layout is a key, not a .NET format: "#0:00" gives m:ss ("1:30"), "#00:00" gives mm:ss
    /// ("00:45") and "00.00" gives seconds:hundredths ("19:87").
    /// </summary>
    public static string FloatToTime(this float seconds, string layout)
    {
        switch (layout)
        {
            case "00.00":
                return string.Format("{0:00}:{1:00}", (int)seconds % 60, (int)(seconds * 100) % 100);
            case "#00:00":
                return string.Format("{0:#00}:{1:00}", (int)seconds / 60, (int)seconds % 60);
            default:
                return string.Format("{0:#0}:{1:00}", (int)seconds / 60, (int)seconds % 60);
        }
    }

    /// <summary>
    /// Hours and minutes, "01:59". A span that has already run out gives negative numbers and does
    /// not throw, as the callers format before they check it.
    /// </summary>
    public static string NiceReadableHoursMinutes(this TimeSpan time)
    {
        return string.Format("{0:00}:{1:00}", (int)time.TotalHours, time.Minutes);
    }

    /// <summary>
    /// Only the units in use, "2d 3h 15s"; seconds always show, so TimeSpan.Zero gives "0s".
    /// </summary>
    public static string NiceReadableDaysHoursMinutesSeconds(this TimeSpan time)
    {
        string text = string.Empty;
        if (time.Days > 0) text += time.Days + "d ";
        if (time.Hours > 0) text += time.Hours + "h ";
        if (time.Minutes > 0) text += time.Minutes + "m ";
        return text + time.Seconds + "s";
    }

    /// <summary>
    /// Fisher-Yates shuffle in place, so every order is equally likely.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
