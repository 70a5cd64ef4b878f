using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    /// <summary>
    /// Sorts the reference kinds of a family's lines: the named reference planes (left, right,
    /// front, back, bottom, top and the three center planes) and everything else, the strong, weak
    /// or no references that model lines carry.
    /// </summary>
    public static class FamilyInstanceReferenceTypeExtensions
    {
        public static bool IsCenterReferencePlane(this FamilyInstanceReferenceType type)
        {
            return type == FamilyInstanceReferenceType.CenterLeftRight
                || type == FamilyInstanceReferenceType.CenterFrontBack
                || type == FamilyInstanceReferenceType.CenterElevation;
        }

        public static bool IsNamedReferencePlane(this FamilyInstanceReferenceType type)
        {
            switch (type)
            {
                case FamilyInstanceReferenceType.Left:
                case FamilyInstanceReferenceType.Right:
                case FamilyInstanceReferenceType.Front:
                case FamilyInstanceReferenceType.Back:
                case FamilyInstanceReferenceType.Bottom:
                case FamilyInstanceReferenceType.Top:
                    return true;
                default:
                    return type.IsCenterReferencePlane();
            }
        }

        public static bool IsModelLineInFamilyAndNotReferencePlane(this FamilyInstanceReferenceType type)
        {
            return !type.IsNamedReferencePlane();
        }
    }
}
