/*
 * Converts between Unity colors and six-digit RGB hex strings, dropping alpha on the way out and
 * setting it opaque on the way back.
 */
using UnityEngine;

public static class ColorConverter
{
    public static string ColorToHex(Color32 color)
    {
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") ;
    }
    
    public static Color HexToColor(string hex)
    {
        // The input must have at least six hex digits with no leading '#'; red, green and blue
        // come from character pairs 0-1, 2-3 and 4-5.
        byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r,g,b, 255);
    }
}
