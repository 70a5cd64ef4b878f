using System.Drawing;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Colours of the wall framing check: the legend swatches and the grid cells use the same ones.
    /// </summary>
    public static class LegendColors
    {
        public static readonly Color Framed = Color.LightGreen;

        public static readonly Color NotFramed = Color.LightCoral;

        public static readonly Color NoLink = Color.LightGray;

        public static readonly Color NoMarkValue = Color.Khaki;
    }
}
