// Stands in for Revit's Autodesk.Revit.DB.CurveElementType.
namespace Autodesk.Revit.DB
{
    public enum CurveElementType { Invalid, ModelCurve, DetailCurve, SymbolicCurve, ReferenceLine, CurveByPoints, RoomSeparation, SpaceSeparation, AreaSeparation }
}
