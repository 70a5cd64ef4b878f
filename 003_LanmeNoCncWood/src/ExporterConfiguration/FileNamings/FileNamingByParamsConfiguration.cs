/*
 * How an export configuration names its files and folders by parameters, and the parameter whose
 * values split the export into several files. The parameter is saved by its identifier; the
 * parameter info found for it in the document is set when the configuration is used.
 */
using System.Xml.Serialization;
using LanmeNo.BimCore.Models.NamingPartInfo;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Wpf.Extensions.ComiBoBoxes;

namespace LanmeNo.CncWood.ExporterConfiguration.FileNamings
{
    public class FileNamingByParamsConfiguration
    {
        public NamingRuleByParameter FileNamingByParams { get; set; } = new NamingRuleByParameter();

        public NamingRuleByParameter FolderNamingByParams { get; set; } = new NamingRuleByParameter();

        public string SplitByParameterGuid { get; set; } = "";

        [XmlIgnore]
        public IParamInfo SplitByParamInfo { get; set; }

        /// <summary>The choice of the split parameter while the configuration is edited; not saved.</summary>
        [XmlIgnore]
        public ComboBoxViewModel<IParamInfo> SplitByParameterVM { get; set; }

        /// <summary>The file naming rule's selection while the configuration is edited; not saved.</summary>
        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> FileNamingByParamsVM { get; set; }

        /// <summary>The folder naming rule's selection while the configuration is edited; not saved.</summary>
        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> FolderNamingByParamsVM { get; set; }
    }
}
