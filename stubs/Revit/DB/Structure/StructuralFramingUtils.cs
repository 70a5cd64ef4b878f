// Stands in for Revit's Autodesk.Revit.DB.Structure.StructuralFramingUtils: whether a framing member may join at each end (it may, until disallowed).
namespace Autodesk.Revit.DB.Structure
{
    public static class StructuralFramingUtils
    {
        public static void AllowJoinAtEnd(FamilyInstance familyInstance, int end) => familyInstance.JoinAllowedAtEnd[end] = true;

        public static void DisallowJoinAtEnd(FamilyInstance familyInstance, int end) => familyInstance.JoinAllowedAtEnd[end] = false;

        public static bool IsJoinAllowedAtEnd(FamilyInstance familyInstance, int end) => familyInstance.JoinAllowedAtEnd[end];
    }
}
