/*
 * An advanced CNC export configuration: the nailing, trimming, nesting, blocked area, element
 * identification and user attribute settings the export applies to frames, sheathing and sidings,
 * saved as one XML file in the advanced configurations folder of the CNC configurations.
 * Settings missing from a file read back are filled with the defaults.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LanmeNo.Repository.Configuration;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class AdvancedConfigVM : BindableBase, IXmlConfiguration
    {
        private const string FolderName = "Advanced Configurations";

        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        /// <summary>The user attributes written for the panels, the structural framing and the sheathing.</summary>
        public UserAttributesByText UserAttributesByText { get; set; }

        public List<SidingNailingConfig> SidingNailingSettings { get; set; }

        public MainFrameConfiguration MainFrameConfig { get; set; }

        public SecondaryFramingConfiguration SecondaryFramingConfig { get; set; }

        public SheathingNestingConfig SheathingNestingConfigSettings { get; set; }

        /// <summary>SheathingNestingConfigSettings as its tab edits them; read back into the settings when the configuration is saved.</summary>
        [XmlIgnore]
        public SheathingNestingConfigViewModel SheathingNestingConfigVm { get; set; }

        /// <summary>The folder of the advanced configurations in the CNC configurations folder parentConfigDirectory.</summary>
        public static string GetPath(string parentConfigDirectory) => Path.Combine(parentConfigDirectory, FolderName);

        /// <summary>Writes the configuration to name.xml in path, or to its own name's file when no name is given.</summary>
        public void Persist(string name, string path)
        {
            Directory.CreateDirectory(path);
            var fileName = (string.IsNullOrWhiteSpace(name) ? ConfigurationName : name) + ".xml";
            ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, fileName));
        }

        /// <summary>The configuration saved as name.xml in path; null when there is none.</summary>
        public static AdvancedConfigVM Get(string name, string path) =>
            ApplicationData.DeserializeXmlFromPath(typeof(AdvancedConfigVM), Path.Combine(path, name + ".xml")) as AdvancedConfigVM;

        public void AddMissingConfigItems()
        {
            UserAttributesByText ??= new UserAttributesByText();
            if (SidingNailingSettings == null || SidingNailingSettings.Count == 0)
            {
                SidingNailingSettings = new List<SidingNailingConfig> { SidingNailingConfig.InitNew() };
            }
            MainFrameConfig ??= new MainFrameConfiguration();
            SecondaryFramingConfig ??= SecondaryFramingConfiguration.InitNew();
            SheathingNestingConfigSettings ??= new SheathingNestingConfig();
            AddMissingExportConfigItems();
        }
    }
}
