/*
 * A CNC marking configuration: the marking rules of frames, plates, studs, sheathing, sidings,
 * wooden details and CLT panels, and the filters of the members marked, saved as one XML file in
 * the marking configurations folder of an export configuration. Rule sets missing from a file read back are filled with the defaults.
 */
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Repository.Configuration;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public partial class MarkingConfigVM : BindableBase, IXmlConfiguration
    {
        private const string FolderName = "Marking Configurations";

        /// <summary>A new configuration holds the default rule sets (callers save it as the "Default Configuration" and the exporters read its rules).</summary>
        public MarkingConfigVM() => AddMissingConfigItems();

        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        public CNCMarkingRuleByParameters FrameMarkingRules { get; set; }

        public CNCMarkingRule PlatesMarkingRules { get; set; }

        public CNCMarkingRule StudsMarkingRules { get; set; }

        public CNCMarkingRule SheathingMarkingRules { get; set; }

        public CNCMarkingRule SidingMarkingRules { get; set; }

        public CNCMarkingRule WoodenDetailsMarkingRules { get; set; }

        public CNCMarkingRule CltPanelsMarkingRules { get; set; }

        /// <summary>The filters of the members marked: structural framing, parts, wooden details and CLT panels.</summary>
        public FilteringRules FilterRules { get; set; }

        public FilteringRules FilterPartsRules { get; set; }

        public FilteringRules FilterDetailsRules { get; set; }

        public FilteringRules FilterCltPanelsRules { get; set; }

        /// <summary>The filters above as their tabs edit them; read back into the rules when the configuration is saved.</summary>
        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringVM { get; set; }

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringPartsVM { get; set; }

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringDetailsVM { get; set; }

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringCltPanelsVm { get; set; }

        /// <summary>The folder of the marking configurations of the export configuration in parentConfigDirectory.</summary>
        public static string GetPath(string parentConfigDirectory) => Path.Combine(parentConfigDirectory, FolderName);

        /// <summary>Writes the configuration to name.xml in path, or to its own name's file when no name is given.</summary>
        public void Persist(string name, string path)
        {
            Directory.CreateDirectory(path);
            var fileName = (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml";
            ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, fileName));
        }

        /// <summary>The configuration saved as name.xml in path; null when there is none.</summary>
        public static MarkingConfigVM Get(string name, string path) =>
            ApplicationData.DeserializeXmlFromPath(typeof(MarkingConfigVM), Path.Combine(path, name + ".xml")) as MarkingConfigVM;

        public void AddMissingConfigItems()
        {
            FrameMarkingRules ??= CNCMarkingRuleByParameters.CreateDefaultFrameNamigConfiguration();
            PlatesMarkingRules ??= CNCMarkingRule.CreateDefaultPlatesNamigConfiguration();
            StudsMarkingRules ??= CNCMarkingRule.CreateDefaultStudsNamigConfiguration();
            SheathingMarkingRules ??= CNCMarkingRule.CreateDefaultSheathingNamigConfiguration();
            SidingMarkingRules ??= CNCMarkingRule.CreateDefaultSidingsNamingConfiguration();
            WoodenDetailsMarkingRules ??= CNCMarkingRule.CreateDefaultWoodenDetailsNamigConfiguration();
            CltPanelsMarkingRules ??= CNCMarkingRule.CreateDefaultCltPanelsNamigConfiguration();
        }
    }
}
