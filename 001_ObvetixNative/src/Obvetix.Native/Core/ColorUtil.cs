namespace Obvetix.Native.Core;

public static class ColorUtil
{
    // A colour from its hex code ("#RGB", "#RRGGBB" or "#AARRGGBB", with or without "#").
    public static Color FromHex(string hex) => Color.FromArgb(hex.StartsWith("#") ? hex : "#" + hex);
}
