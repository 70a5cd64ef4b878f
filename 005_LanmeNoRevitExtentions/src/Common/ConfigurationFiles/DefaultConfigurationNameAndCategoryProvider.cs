/*
 * The default of a configuration folder kept by category: the name of the configuration to
 * select, the category it was chosen for and the configuration group shown, stored as
 * _Default_Configuration.xml in the folder it is persisted to.
 */
using System.IO;
using LanmeNo.Repository.Configuration;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.Extentions.Common.ConfigurationFiles
{
    public class DefaultConfigurationNameAndCategoryProvider : DefaultConfigurationNameProvider
    {
        public string CategoryName { get; set; }

        public string GroupName { get; set; }

        public void Persist(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, FileName));
            }
            catch
            {
            }
        }

        /// <summary>
        /// The default stored in the folder, or an empty one when there is none.
        /// </summary>
        public new static DefaultConfigurationNameAndCategoryProvider GetDefaultConfigInfo(string path)
        {
            try
            {
                var config = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(DefaultConfigurationNameAndCategoryProvider),
                    Path.Combine(path, FileName), false) as DefaultConfigurationNameAndCategoryProvider;
                if (config != null)
                    return config;
            }
            catch
            {
            }

            return new DefaultConfigurationNameAndCategoryProvider();
        }
    }
}
