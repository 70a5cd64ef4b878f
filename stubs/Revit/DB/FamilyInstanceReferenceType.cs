// Stands in for Revit's Autodesk.Revit.DB.FamilyInstanceReferenceType: the named reference planes of a family instance.
namespace Autodesk.Revit.DB
{
    public enum FamilyInstanceReferenceType
    {
        Left,
        Right,
        Front,
        Back,
        Bottom,
        Top,
        CenterLeftRight,
        CenterFrontBack,
        CenterElevation,
        StrongReference,
        WeakReference,
        NotAReference
    }
}
