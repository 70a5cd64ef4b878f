using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>
    /// The extent of an element as a detail view frames it: its centre, and its length, height and
    /// thickness along the view's axes (RealThickness keeps the thickness before any padding).
    /// </summary>
    public class ElementInDetailViewGabarits
    {
        public XYZ Origin { get; set; } = XYZ.Zero;

        public double Length { get; set; }

        public double Height { get; set; }

        public double Thickness { get; set; }

        public double RealThickness { get; set; }
    }
}
