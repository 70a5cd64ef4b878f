using System.Drawing;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The background colours the element grids give their cells by kind, each with the lighter
    /// shade an Excel export uses for it.
    /// </summary>
    public static class GlobalColorValues
    {
        public static Color GroupingParameter = Color.LightSteelBlue;
        public static Color GroupingParameterExcel = Color.FromArgb(221, 231, 244);
        public static Color Color_typeParameter = Color.LightYellow;
        public static Color Color_typeParameterExcel = Color.FromArgb(255, 255, 235);
        public static Color Color_readOnlyValue = Color.LightGray;
        public static Color Color_readOnlyValueExcel = Color.FromArgb(235, 235, 235);
        public static Color Color_noParameter = Color.DarkGray;
        public static Color Color_noParameterExcel = Color.FromArgb(200, 200, 200);
        public static Color Color_definedByFormula = Color.LightGreen;
        public static Color Color_definedByFormulaExcel = Color.FromArgb(220, 245, 220);
        public static Color ReadOnlyAndType = Color.Khaki;
        public static Color NotFilterableSchedulaleFieldColor = Color.LightPink;

        public static Color GetNotSchedulableFieldColor() => Color.LightSalmon;
    }
}
