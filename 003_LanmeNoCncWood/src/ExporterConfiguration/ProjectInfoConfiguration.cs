/*
 * Which parameters of the document's project information an export configuration takes the
 * project name and the object number from, and the parameters there are to choose from.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ProjectInfoConfiguration
    {
        /// <summary>Revit's own project information parameters, taken when a configuration names none.</summary>
        public const string DefaultProjectNameParameter = "Project Name";
        public const string DefaultObjectNumberParameter = "Project Number";

        public string ProjectNameParameter { get; set; }

        public string ObjectNumberParameter { get; set; }

        /// <summary>The names of the project information's parameters, filled from the document.</summary>
        [XmlIgnore]
        public List<string> AvailableParameters { get; set; } = new List<string>();

        public void FillAvailableParametersFromProjectInfo(Document doc)
        {
            AvailableParameters = doc?.ProjectInformation?.GetOrderedParameters()
                .Where(x => x.Definition != null)
                .Select(x => x.Definition.Name)
                .Distinct()
                .OrderBy(x => x)
                .ToList() ?? new List<string>();
        }

        /// <summary>The value of the named parameter of the document's project information; empty when there is none.</summary>
        public static string GetValue(Document doc, string parameterName)
        {
            if (string.IsNullOrWhiteSpace(parameterName))
            {
                return "";
            }
            var parameter = doc?.ProjectInformation?.LookupParameter(parameterName);
            return parameter == null ? "" : parameter.AsString() ?? parameter.AsValueString() ?? "";
        }
    }
}
