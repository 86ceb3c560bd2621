using System;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    public static float AsColor0_1(this int value)
    {
        return value / 255f;
    }

    /// <summary>
    /// Rounds, since a stored byte read back as a float (e.g. 128/255f) times 255 falls just below the whole number.
    /// </summary>
    public static int AsColor0_255(this float value)
    {
        return (int)Math.Round(value * 255f);
    }

    public static bool GetBit(this int value, int mask)
    {
        return (value & mask) != 0;
    }

    public static int SetBit(this int value, int mask, bool state)
    {
        return state ? value | mask : value & ~mask;
    }

    public static string GetPriceAsStringWith99(this int price)
    {
        return CommonMethods.GetPriceAsStringWith99(price);
    }

    public static Color ChangeRGB(this Color color, Color rgb)
    {
        return new Color(rgb.r, rgb.g, rgb.b, color.a);
    }

    public static Color ChangeR(this Color color, float r)
    {
        return new Color(r, color.g, color.b, color.a);
    }

    public static Color ChangeG(this Color color, float g)
    {
        return new Color(color.r, g, color.b, color.a);
    }

    public static Color ChangeB(this Color color, float b)
    {
        return new Color(color.r, color.g, b, color.a);
    }

    public static Color ChangeA(this Color color, float a)
    {
        return new Color(color.r, color.g, color.b, a);
    }

    public static void SetActive(this List<GameObject> objects, bool active)
    {
        foreach (GameObject obj in objects)
        {
            if (obj != null)
            {
                obj.SetActive(active);
            }
        }
    }
}
