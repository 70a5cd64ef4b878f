// Stands in for Revit's Autodesk.Revit.DB.CurtainCell: a cell of a curtain grid and its loops.
namespace Autodesk.Revit.DB
{
    public class CurtainCell
    {
        public CurveArrArray CurveLoops { get; set; }

        public CurveArrArray PlanarizedCurveLoops { get; set; }
    }
}
