/*
 * The simple CNC export's choice of the project information parameters that give the project name
 * and the object number, kept in the application data folder as SimpleCncExportConfiguration.xml
 * (the same for every document). The parameters to choose from are the names of the document's
 * project information parameters; they are filled when the window opens and not saved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.CncUtils.Model
{
    public class SimpleCncExportConfiguration
    {
        private const string FileName = "SimpleCncExportConfiguration.xml";

        public string ProjectNameParameter { get; set; }

        public string ObjectNumberParameter { get; set; }

        [XmlIgnore]
        public List<string> AvailableParameters { get; set; } = new List<string>();

        /// <summary>The saved configuration, or a new one when none was saved or it can't be read.</summary>
        public static SimpleCncExportConfiguration Open(Document doc, bool checkCanDeserialize)
        {
            return ApplicationData.DeserializeXml(typeof(SimpleCncExportConfiguration), FileName, checkCanDeserialize) as SimpleCncExportConfiguration
                ?? new SimpleCncExportConfiguration();
        }

        public void FillAvailableParametersFromProjectInfo(Document doc)
        {
            AvailableParameters = doc?.ProjectInformation?.GetOrderedParameters()
                .Where(x => x.Definition != null)
                .Select(x => x.Definition.Name)
                .Distinct()
                .OrderBy(x => x)
                .ToList() ?? new List<string>();
        }

        public void Save()
        {
            ApplicationData.SerializeXml(this, FileName);
        }
    }
}
