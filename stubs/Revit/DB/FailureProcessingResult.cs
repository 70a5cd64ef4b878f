// Stands in for Revit's Autodesk.Revit.DB.FailureProcessingResult: what a failures preprocessor tells the transaction to do next.
namespace Autodesk.Revit.DB
{
    public enum FailureProcessingResult { Continue, ProceedWithCommit, ProceedWithRollBack, WaitForUserInput }
}
