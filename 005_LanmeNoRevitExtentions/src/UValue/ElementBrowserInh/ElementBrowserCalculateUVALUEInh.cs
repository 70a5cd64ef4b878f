using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.UValue.ElementBrowserInh
{
    /// <summary>The element browser of the U-value dialog (ModifyForm), keeping its column choice in the given file.</summary>
    public class ElementBrowserCalculateUVALUEInh : ElementBrowser
    {
        public ElementBrowserCalculateUVALUEInh(string selectedParameterFileName) : base(selectedParameterFileName)
        {
        }
    }
}
