using System.IO;
using System.Linq;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.Config
{
    /// <summary>
    /// Swing-direction marking settings of one category and text parameter: the marks written for
    /// left and right swings and whether the swing is read inversed. Kept per category and
    /// parameter as an XML file in the application data folder.
    /// </summary>
    public class SDConfig
    {
        public string CategoryName;
        public string ParameterName;
        public bool InversedSwingDirection;
        public string MarkLeft = "L";
        public string MarkRight = "R";

        public SDConfig()
        {
        }

        public SDConfig(string categoryName, string parameterName)
        {
            CategoryName = categoryName;
            ParameterName = parameterName;
        }

        /// <summary>
        /// The settings saved for the category and parameter; fresh defaults when none are saved
        /// or the file can't be read.
        /// </summary>
        public static SDConfig Load(string categoryName, string parameterName)
        {
            SDConfig config = null;
            try
            {
                config = ApplicationData.DeserializeXml(typeof(SDConfig), GetFileName(categoryName, parameterName)) as SDConfig;
            }
            catch
            {
            }
            if (config == null)
            {
                return new SDConfig(categoryName, parameterName);
            }
            config.CategoryName = categoryName;
            config.ParameterName = parameterName;
            return config;
        }

        public void Save()
        {
            ApplicationData.SerializeXml(this, GetFileName(CategoryName, ParameterName));
        }

        private static string GetFileName(string categoryName, string parameterName)
        {
            string name = $"SDConfig-{categoryName}-{parameterName}.xml";
            return new string(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
        }
    }
}
