/*
 * A CNC export configuration as the exporter's configuration window lists it: its name and id,
 * whether it came with the product, saved as name.xml in the CNC configurations folder.
 */
using System.IO;
using LanmeNo.Repository.Configuration;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter
{
    public class ConfigurationVM : IXmlConfiguration
    {
        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        private static string GetPath(string name) => Path.Combine(GLOBAL_PARAMETERS.GetConfigurationsFolderPath(), name + ".xml");

        /// <summary>Writes the configuration to its own name's file.</summary>
        public void Persist() => Persist(ConfigurationName);

        /// <summary>Writes the configuration to name.xml in the configurations folder.</summary>
        public void Persist(string name)
        {
            Directory.CreateDirectory(GLOBAL_PARAMETERS.GetConfigurationsFolderPath());
            ApplicationData.SerializeXmlWithPath(this, GetPath(name));
        }

        /// <summary>The configuration saved as name.xml; null when there is none.</summary>
        public static ConfigurationVM Get(string name) =>
            ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationVM), GetPath(name)) as ConfigurationVM;
    }
}
