using System.Data;
using System.Xml.Serialization;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// A table of rules as the rules configuration grid edits it: its columns (Fields), its rows
    /// (the one table of Data) and a Version that tells an outdated file from a current one. The
    /// drop-down lists of the columns (FieldDataSources) are built each time and not saved.
    /// </summary>
    public class RuleParameterConfiguration
    {
        public int Version;
        public RuleParameterConfigurationFields Fields;
        public DataSet Data;

        [XmlIgnore]
        public DataSet FieldDataSources;

        /// <summary>
        /// Reads the user's copy ("_" + fileName) from the application data folder; null when
        /// there is none or it cannot be read.
        /// </summary>
        public static RuleParameterConfiguration InitFromApplicationData(string fileName)
        {
            return RuleParameterSet.Read(typeof(RuleParameterConfiguration), "_" + fileName, null) as RuleParameterConfiguration;
        }
    }
}
