/*
 * A named dimensioning configuration of smart assemblies: one XML file in the dimensioning
 * configurations folder (GLOBAL_PARAMETERS.GetDimensioningConfigPath), read back by
 * AssemblyWorkshopConfigRepository. Written from its callers: the repository reads its name and
 * saves the example configuration with Persist.
 */
using System;
using System.IO;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    public class SmartAssembliesSettingsVM
    {
        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Writes the configuration to the file of the given name, or of its own name when none is given.
        /// </summary>
        public void Persist(string fileName)
        {
            var name = string.IsNullOrWhiteSpace(fileName) ? ConfigurationName : fileName;
            ApplicationData.SerializeXmlWithPath(this, Path.Combine(GLOBAL_PARAMETERS.GetDimensioningConfigPath(), name + ".xml"));
        }
    }
}
