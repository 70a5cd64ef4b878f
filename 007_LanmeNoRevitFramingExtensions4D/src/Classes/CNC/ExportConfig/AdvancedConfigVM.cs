/*
 * An advanced CNC export configuration: the nailing, trimming, nesting, blocked area, element
 * identification and user attribute settings the export applies to frames, sheathing and sidings,
 * saved as one XML file in the advanced configurations folder of the CNC configurations.
 * Settings missing from a file read back are filled with the defaults.
 * This piece holds the configuration's identity, its files and the settings whose types are built;
 * the other settings stand in AdvancedConfigVM.Settings.cs.
 */
using System.IO;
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
            AddMissingSettings();
        }

        /// <summary>Fills the settings of AdvancedConfigVM.Settings.cs missing from a file read back.</summary>
        partial void AddMissingSettings();
    }
}
