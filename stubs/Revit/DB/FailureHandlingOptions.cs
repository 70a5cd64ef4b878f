// Stands in for Revit's Autodesk.Revit.DB.FailureHandlingOptions: how a transaction handles its failures.
// The stand-in document posts no failures, so a preprocessor set here is kept but never called.
namespace Autodesk.Revit.DB
{
    public class FailureHandlingOptions
    {
        public IFailuresPreprocessor FailuresPreprocessor { get; private set; }

        public bool ClearAfterRollback { get; private set; }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            FailuresPreprocessor = preprocessor;
            return this;
        }

        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback)
        {
            ClearAfterRollback = clearAfterRollback;
            return this;
        }
    }
}
