/*
 * Turns colour strings into frozen solid brushes, falling back to transparent when a string can't
 * be parsed.
 */
using System.Windows.Media;

namespace LanmeNo.Wpf.Styles.Utilities
{
    public static class ColorUtils
    {
        internal static Color ColorFromHex(this string colorHex)
        {
            try
            {
                // ConvertFromString throws on an unknown format; both that and a null result give
                // Transparent.
                var color = (Color?)ColorConverter.ConvertFromString(colorHex);

                return color ?? Colors.Transparent;
            }
            catch (System.Exception)
            {
            }

            return Colors.Transparent;
        }

        public static SolidColorBrush SolidColorBrushFromHex(this string colorHex)
        {
            return SolidColorBrushFromColor(ColorFromHex(colorHex));
        }


        public static SolidColorBrush SolidColorBrushFromColor(this Color color)
        {
            var colorBrush = new SolidColorBrush(color);
            // Freezing makes the brush unchangeable and usable from any thread.
            colorBrush.Freeze();

            return colorBrush;
        }
    }
}
