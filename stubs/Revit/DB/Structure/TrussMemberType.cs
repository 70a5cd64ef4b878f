// Stands in for Revit's Autodesk.Revit.DB.Structure.TrussMemberType.
namespace Autodesk.Revit.DB.Structure
{
    public enum TrussMemberType { Web, TopChord, BottomChord }
}
