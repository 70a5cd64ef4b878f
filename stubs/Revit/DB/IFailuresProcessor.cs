// Stands in for Revit's Autodesk.Revit.DB.IFailuresProcessor: handles the failures no preprocessor resolved.
namespace Autodesk.Revit.DB
{
    public interface IFailuresProcessor
    {
        FailureProcessingResult ProcessFailures(FailuresAccessor data);

        void Dismiss(Document document);
    }
}
