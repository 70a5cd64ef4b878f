using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.UValue.ElementBrowserInh
{
    /// <summary>The grouping choices of the U-value dialog's browser, kept in the given file.</summary>
    public class UValueElementInfoControler : ElementInfoControler
    {
        public UValueElementInfoControler(string serializationName) : base(serializationName)
        {
        }
    }
}
