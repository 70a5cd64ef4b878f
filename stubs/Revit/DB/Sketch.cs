// Stands in for Revit's Autodesk.Revit.DB.Sketch: the sketch of a host's outline, its profile as it was set.
namespace Autodesk.Revit.DB
{
    public class Sketch : Element
    {
        public CurveArrArray Profile { get; set; } = new CurveArrArray();
    }
}
