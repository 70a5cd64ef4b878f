// Stands in for Revit's Autodesk.Revit.DB.Structure.AnalyticalElement.
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalElement : Element
    {
        // Plain: an analytical element that is not a member has no single curve here.
        public virtual Curve GetCurve() => null;
    }
}
