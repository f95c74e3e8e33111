/*
 * Turns 0-255 channel values or a hex colour string into a Unity Color by dividing each channel by
 * 255.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// 顏色換算: 0~255 的色值, 或 "#RRGGBB" / "#RRGGBBAA" 字串 (the '#' is optional, alpha defaults to 255).
/// </summary>
public static class ColorEx
{
    public static Color GetColorFromRGB(int r, int g, int b, int a = 255)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    public static Color GetColorFromHex(string hex)
    {
        hex = hex.Trim().TrimStart('#');
        int r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        int g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        int b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        // Alpha is read only when eight or more digits remain after the '#' is stripped; with
        // fewer than six digits, Substring throws.
        int a = hex.Length >= 8 ? int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : 255;
        return GetColorFromRGB(r, g, b, a);
    }

    public static Color GetColorFromHex32(string hex)
    {
        return GetColorFromHex(hex);
    }
}
