// Stands in for Revit's Autodesk.Revit.DB.TemporaryViewMode.
namespace Autodesk.Revit.DB
{
    public enum TemporaryViewMode { RevealHiddenElements, TemporaryHideIsolate, WorksharingDisplay, RevealConstraints, TemporaryViewProperties, PreviewFamilyVisibility }
}
