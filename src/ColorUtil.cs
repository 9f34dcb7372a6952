/*
 * Parses a hex colour string into a Unity Color, e.g. "#FF8800" gives r=255, g=136, b=0 with alpha
 * 255; every "0x" and "#" is removed wherever it appears, and fewer than six remaining characters
 * or non-hex digits throw.
 */
using System;
using UnityEngine;

public class ColorUtil : MonoBehaviour
{
    public static Color HexToColor(string hex)
    {
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        // Only an exact length of 8 reads an alpha byte; a 7-character string silently drops its
        // last character and stays opaque.
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }

        Color32 color = new Color32(r, g, b, a);
        return color;
    }
}
