/*
 * A named, saved set of CNC nailing settings: one XML file in the CNC nailing configurations
 * folder, found again by its name or GUID. Predefined sets come with the program and can't be
 * deleted.
 */
using System;
using System.IO;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public class CncNailingConfigurationVM
    {
        public const string FolderName = "CNC Nailing Configurations";

        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        public CncNailingConfiguration CncNailingSettings { get; set; } = CncNailingConfiguration.InitNew();

        public static string GetPath()
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder(FolderName);
        }

        private static string GetFullPath(string fileName)
        {
            return Path.Combine(GetPath(), fileName + ".xml");
        }

        /// <summary>
        /// Writes the set to the file of the given name, or of its own name when none is given.
        /// </summary>
        public void Persist(string fileName)
        {
            ApplicationData.SerializeXmlWithPath(this, GetFullPath(string.IsNullOrWhiteSpace(fileName) ? ConfigurationName : fileName));
        }

        /// <summary>
        /// The set saved under the given file name, or null.
        /// </summary>
        public static CncNailingConfigurationVM Get(string fileName)
        {
            try
            {
                return ApplicationData.DeserializeXmlFromPath(typeof(CncNailingConfigurationVM), GetFullPath(fileName)) as CncNailingConfigurationVM;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The stored default set; the first saved set when none is the default, a new set when
        /// none is saved.
        /// </summary>
        public static CncNailingConfigurationVM GetConfig()
        {
            return CncNailingSettingsConfigurationRepository.GetConfigurationsRepository().GetDefaultConfiggg();
        }

        public void AddMissingConfigItems()
        {
            if (CncNailingSettings == null)
            {
                CncNailingSettings = new CncNailingConfiguration();
            }
            CncNailingSettings.AddMissingConfigItems();
        }
    }
}
