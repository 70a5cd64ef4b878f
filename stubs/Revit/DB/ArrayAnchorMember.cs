// Stands in for Revit's Autodesk.Revit.DB.ArrayAnchorMember.
namespace Autodesk.Revit.DB
{
    public enum ArrayAnchorMember { Second, Last, First = Second }
}
