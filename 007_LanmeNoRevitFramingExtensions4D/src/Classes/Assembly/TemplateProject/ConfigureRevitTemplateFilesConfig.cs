using System;
using System.IO;
using System.Windows.Input;
using System.Xml.Serialization;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject
{
    /// <summary>
    /// Where the template project (the Revit project the workshop standards are transferred from) is,
    /// kept as XML in the application data folder; Import is the command the settings window runs.
    /// </summary>
    [Serializable]
    public class ConfigureRevitTemplateFilesConfig
    {
        private const string FileName = "ConfigureRevitTemplateFiles.xml";

        public string TemplateFilePath { get; set; } = "";

        [XmlIgnore]
        public ICommand Import { get; set; }

        /// <summary>The saved settings, or new empty ones (when none are saved or they can't be read).</summary>
        public static ConfigureRevitTemplateFilesConfig GetSettings(bool throwOnError)
        {
            string path = ApplicationData.GetFileName(FileName);
            try
            {
                if (File.Exists(path) && Serializer.DeserializeXml(typeof(ConfigureRevitTemplateFilesConfig), path, false, true) is ConfigureRevitTemplateFilesConfig settings)
                    return settings;
            }
            catch
            {
                if (throwOnError)
                    throw;
            }

            return new ConfigureRevitTemplateFilesConfig();
        }

        public void Persist()
        {
            Serializer.SerializeXml(this, ApplicationData.GetFileName(FileName));
        }

        /// <summary>The template project's path when the file is there, else null.</summary>
        public static string GetTemplateFileIfExists()
        {
            string path = GetSettings(false).TemplateFilePath;
            return !string.IsNullOrWhiteSpace(path) && File.Exists(path) ? path : null;
        }
    }
}
