using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>Creates the parameters a data file's columns call for.</summary>
    public static class DataReaderSharedParametersManager
    {
        /// <summary>
        /// Creates the definitions as shared parameters in the file's group and binds them; a
        /// definition given without categories is bound to the file's category.
        /// </summary>
        public static void CreateSharedParametersFromColumns(Document document, BuiltInCategory category, string sharedParametersFile, string groupName, Dictionary<string, SharedParameters.Definition> definitions)
        {
            foreach (SharedParameters.Definition definition in definitions.Values.Where(d => d.Categories == null || d.Categories.IsEmpty))
            {
                definition.Categories = new CategorySet();
                definition.Categories.Insert(document.Settings.Categories.get_Item(category));
            }
            SharedParameters.CreateSharedParametersNew(document, sharedParametersFile, groupName, definitions, false);
        }
    }
}
