// Stands in for Revit's Autodesk.Revit.DB.FailureResolutionType: the kinds of fix a failure can be resolved with.
namespace Autodesk.Revit.DB
{
    public enum FailureResolutionType { Invalid, Default, DeleteElements, SkipElements, UnlockConstraints, DetachElements, Others }
}
