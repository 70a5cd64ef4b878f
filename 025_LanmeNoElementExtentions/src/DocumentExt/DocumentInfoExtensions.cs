/*
 * Reads the IFC GUID stored on a document's project information, which identifies the project the
 * same way across the host model and its links. A document without project information, or one
 * never exported to IFC, gives null.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions.DocumentExt
{
    public static class DocumentInfoExtensions
    {
        public const string IfcGuidParameterName = "IfcGUID";

        public static string GetProjectLevelGuid(Document document)
        {
            var value = document?.ProjectInformation?.LookupParameter(IfcGuidParameterName)?.AsString();
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }
    }
}
