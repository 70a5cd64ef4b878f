using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Common.Controls.DataReader;

namespace LanmeNo.Revit.Extentions.BID
{
    /// <summary>
    /// The normative data of a category kept in the library: data files whose rows the parameter
    /// creator writes into the elements' parameters.
    /// </summary>
    public class NormativeData
    {
        private readonly UIApplication _uiApp;
        private readonly string _libraryLocation;
        private readonly string _file;

        /// <summary>The category (its id value) whose data is shown.</summary>
        public long CategoryId;

        /// <summary>The elements the chosen row is written to.</summary>
        public List<Element> Elements;

        /// <summary>file: the data file to open; null picks it from the library by prefix and category.</summary>
        public NormativeData(UIApplication uiApp, string libraryLocation, string file)
        {
            _uiApp = uiApp;
            _libraryLocation = libraryLocation;
            _file = file;
        }

        /// <summary>
        /// Opens the parameter creator on the library folder and the category's data file (the first
        /// file named with the prefix that names the category, else the first with the prefix);
        /// Succeeded when the user confirmed a row.
        /// </summary>
        public Result ManageData(string filePrefix, string title)
        {
            string file = _file;
            if (file == null && Directory.Exists(_libraryLocation))
            {
                string categoryName = Category.GetCategory(_uiApp.ActiveUIDocument.Document, new ElementId(CategoryId))?.Name ?? string.Empty;
                List<string> files = Directory.GetFiles(_libraryLocation, filePrefix + "*").OrderBy(f => f).ToList();
                file = files.FirstOrDefault(f => categoryName.Length > 0 && Path.GetFileNameWithoutExtension(f).Contains(categoryName)) ?? files.FirstOrDefault();
            }
            using (var form = new GeneralParameterCreatorFormWithWizzard(_uiApp, title, Elements, _libraryLocation, file))
            {
                return form.ShowDialog() == DialogResult.OK ? Result.Succeeded : Result.Cancelled;
            }
        }
    }
}
