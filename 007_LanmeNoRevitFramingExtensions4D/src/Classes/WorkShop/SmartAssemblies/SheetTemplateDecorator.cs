using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartAssemblies
{
    /// <summary>Finds the template sheet of a sheet configuration item, and the open template project.</summary>
    public static class SheetTemplateDecorator
    {
        public static ViewSheet GetSheetTemplate(AssemblyViewConfigItem item, Document doc, ViewSheet sheet)
        {
            return item?.GetSheetTemplate(doc, sheet);
        }

        /// <summary>The open document of the configured template project (other than the current one's path), or null.</summary>
        public static Document GetTemplateDocument(Document currentDocument)
        {
            string templateFile = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();
            if (string.IsNullOrWhiteSpace(templateFile) || currentDocument == null)
                return null;
            string fullPath = Path.GetFullPath(templateFile);
            foreach (Document document in currentDocument.Application.Documents)
            {
                if (!string.IsNullOrWhiteSpace(document.PathName) &&
                    string.Equals(Path.GetFullPath(document.PathName), fullPath, System.StringComparison.OrdinalIgnoreCase))
                    return document;
            }

            return null;
        }
    }
}
