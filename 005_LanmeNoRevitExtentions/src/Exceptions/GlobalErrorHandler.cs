using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.Exceptions
{
    /// <summary>
    /// Errors the add-in records for the whole session; a command that finds one recorded stops
    /// before it starts its work.
    /// </summary>
    public static class GlobalErrorHandler
    {
        private static bool _lastSerializationError;

        /// <summary>Records that writing settings or data to XML failed.</summary>
        public static void SetLastSerializationError() => _lastSerializationError = true;

        public static bool HaveGlobalErrors() => _lastSerializationError;

        /// <summary>
        /// Whether the document's project information can be read (data of the add-in is kept on it);
        /// when it can't and <paramref name="showMessage"/> is set, the user is told so.
        /// </summary>
        public static bool IsProjectInformationAccesibile(Document document, bool showMessage = false)
        {
            bool accessible = document != null && document.ProjectInformation != null;
            if (!accessible && showMessage)
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageProjectInformationIsNotAvailable"), MessageBoxIcon.Error);
            return accessible;
        }
    }
}
