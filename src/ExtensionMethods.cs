/*
 * Small helpers used across the game: linear remapping and clamping of floats, enabling lists of
 * colliders or renderers, stopping a rigidbody, display text for currency and statistics, parsing
 * item classes and toggling UI objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class ExtensionMethods
{
    public static float Map(this float value, float from1, float to1, float from2, float to2)
    {
        // Linear remap from one range to another: Map(5, 0, 10, 0, 100) gives 50. Values outside
        // the source range extrapolate, and equal from1 and to1 divide by zero.
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    public static float Clamp(this float value, float min, float max)
    {
        // The min test wins, so if min exceeds max every value below min returns min.
        if (value < min)
        {
            return min;
        }
        else if (value > max)
        {
            return max;
        }

        return value;
    }

    public static void SetActive(this List<Collider> cols, bool state)
    {
        // Null entries are skipped, and destroyed Unity objects compare equal to null, so they are
        // skipped too.
        cols.ForEach(col =>
        {
            if (col == null)
            {
                return;
            }

            col.enabled = state;
        });
    }

    public static void SetActive(this List<Renderer> rends, bool state)
    {
        rends.ForEach(rend =>
        {
            if (rend == null)
            {
                return;
            }

            rend.enabled = state;
        });
    }

    public static void Reset(this Rigidbody rb)
    {
        rb.angularVelocity = Vector3.zero;
        rb.velocity = Vector3.zero;
    }

    public static string DisplayName(this Currency currency)
    {
        switch (currency.code)
        {
            case CurrencyCode.Coins:
                // N0 rounds to whole units with the current culture's group separators, so 1234.5
                // gives "1,235" under English settings. Currencies other than Coins show empty
                // text.
                return $"{currency.value.ToString("N0")}";
            default: return string.Empty;
        }
    }

    public static string DisplayName(this Statistic statistic)
    {
        switch (statistic.type)
        {
            case StatisticType.AccumulatedUnits:
                return $"{statistic.value.ToString("N0")} m.";
            default: return $"{statistic.value.ToString("N0")}";
        }
    }

    public static ItemClass ToItemClass(this string str)
    {
        // Null or empty gives Undefined; any other text must match an ItemClass name exactly,
        // because Enum.Parse throws on unknown names.
        return string.IsNullOrEmpty(str) ? ItemClass.Undefined : (ItemClass)Enum.Parse(typeof(ItemClass), str);
    }

    public static void SetActive(this Button button, bool isActive)
    {
        button.gameObject.SetActive(isActive);
    }

    public static void SetActive(this TextMeshProUGUI text, bool isActive)
    {
        text.gameObject.SetActive(isActive);
    }
}
