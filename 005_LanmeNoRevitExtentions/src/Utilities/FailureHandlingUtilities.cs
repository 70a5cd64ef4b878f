using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>Hands a transaction's failures to a preprocessor.</summary>
    public static class FailureHandlingUtilities
    {
        /// <summary>Sets the preprocessor on the transaction's failure handling options.</summary>
        public static void SetFailureHandling(ref Transaction transaction, IFailuresPreprocessor failuresPreprocessor)
        {
            if (transaction == null)
                return;
            FailureHandlingOptions options = transaction.GetFailureHandlingOptions();
            options.SetFailuresPreprocessor(failuresPreprocessor);
            transaction.SetFailureHandlingOptions(options);
        }
    }
}
