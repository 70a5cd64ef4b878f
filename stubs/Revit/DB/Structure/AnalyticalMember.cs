// Stands in for Revit's Autodesk.Revit.DB.Structure.AnalyticalMember: an analytical stick with the one curve that was set on it.
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalMember : AnalyticalElement
    {
        private Curve _curve;

        public bool IsSingleCurve() => _curve != null;

        public override Curve GetCurve() => _curve;

        public void SetCurve(Curve curve) => _curve = curve;
    }
}
