// Stands in for Revit's Autodesk.Revit.DB.IFailuresPreprocessor: a transaction's handler for the failures posted while it ran.
namespace Autodesk.Revit.DB
{
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }
}
