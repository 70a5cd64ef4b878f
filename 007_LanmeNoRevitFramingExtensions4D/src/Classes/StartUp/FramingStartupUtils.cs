using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>What the framing commands set up when they start a transaction, and where their library files are.</summary>
    public static class FramingStartupUtils
    {
        /// <summary>The transaction's failure handling options, with the framing warnings handled by FramingFailuresPreprocessor.</summary>
        public static FailureHandlingOptions GetFailureHandlingOptions(Transaction transaction)
        {
            FailureHandlingOptions options = transaction.GetFailureHandlingOptions();
            options.SetFailuresPreprocessor(new FramingFailuresPreprocessor());
            return options;
        }

        public static void SetFailureHandlingOptions(Transaction transaction, FailureHandlingOptions options)
        {
            if (transaction != null && options != null)
                transaction.SetFailureHandlingOptions(options);
        }

        /// <summary>Gives the transaction the framing failure handling.</summary>
        public static void InitFailureHandlingOptions(Transaction transaction)
        {
            if (transaction != null)
                SetFailureHandlingOptions(transaction, GetFailureHandlingOptions(transaction));
        }

        /// <summary>The library folder (of the project's units) the workshop grid and gravity point families are loaded from.</summary>
        public static string GetWorkshopGridAndGravityPointMainLibraryFilesLocation()
        {
            return LibraryUtilities.GetLibraryLocation(GLOBAL_PARAMETERS.DUT, ConfigAppDomain.GetComponentLibaryPath(), false);
        }
    }
}
