// Stands in for Revit's Autodesk.Revit.DB.AssemblyDetailViewOrientation.
namespace Autodesk.Revit.DB
{
    public enum AssemblyDetailViewOrientation { ElevationTop, ElevationBottom, ElevationLeft, ElevationRight, ElevationFront, ElevationBack, DetailSectionA, DetailSectionB, HorizontalDetail }
}
