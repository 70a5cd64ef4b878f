/*
 * Reads and writes a single configuration name in an XML file, named by the static FileName,
 * inside a given folder. GetDefaultConfigInfo and GetDefaultConfig load an instance and bind it to
 * the file path, and Persist writes the instance back to that path. Every failure is swallowed, so
 * loading falls back to a fresh instance with an empty name.
 */
using LanmeNo.Utilities;
using System.IO;

namespace LanmeNo.Repository.Configuration
{
    public class DefaultConfigurationNameProvider
    {
        string _fullPath;

        /// <summary>
        /// Static and shared by all instances; a change affects only paths built afterwards, since
        /// each instance stores its own combined path.
        /// </summary>
        public static string FileName { get { return _fileName; } set { _fileName = value; } }
        private static string _fileName = "_Default_Configuration.xml";
        private string _ConfigurationName = "";

        public string ConfigurationName
        {
            get { return _ConfigurationName; }
            set { _ConfigurationName = value; }
        }
        
        public DefaultConfigurationNameProvider()
        {
        }

        public DefaultConfigurationNameProvider(string path)
        {
            _fullPath = Path.Combine(path, _fileName);
        }

        public void Persist()
        {
            try
            {
                // An instance made with the parameterless constructor has no path set, so this
                // call receives null and any error is swallowed.
                AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, _fullPath);
            }
            catch
            {
            }
        }

        public static DefaultConfigurationNameProvider GetDefaultConfigInfo(string path)
        {
            try
            {
                var fullPath = Path.Combine(path, _fileName);
                var config = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(DefaultConfigurationNameProvider), fullPath, false) as DefaultConfigurationNameProvider;
                if (config != null)
                {
                    // The path is set after loading so that a later Persist writes back to the
                    // same file.
                    config._fullPath = fullPath;
                    return config;
                }
            }
            catch
            {
            }

            return new DefaultConfigurationNameProvider(path);
        }

        /// <summary>
        /// Returns a new instance rather than changing this one; on failure the new instance keeps
        /// this path and an empty name.
        /// </summary>
        public DefaultConfigurationNameProvider GetDefaultConfig()
        {
            try
            {
                var config = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(DefaultConfigurationNameProvider), _fullPath, false) as DefaultConfigurationNameProvider;
                if (config != null)
                {
                    config._fullPath = _fullPath;
                    return config;
                }
            }
            catch
            {
            }

            return new DefaultConfigurationNameProvider() { _fullPath = _fullPath };
        }
    }
}
