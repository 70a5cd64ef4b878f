// Stands in for Revit's Autodesk.Revit.DB.JoinType: how walls meet at a join.
namespace Autodesk.Revit.DB
{
    public enum JoinType
    {
        Abut,
        Miter,
        SquareOff
    }
}
