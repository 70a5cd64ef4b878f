using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// Several rule parameter sets edited together in one form, saved as one named configuration.
    /// </summary>
    public class RuleParameterSetSet
    {
        public string Name;
        public List<RuleParameterSet> Items = new List<RuleParameterSet>();

        /// <summary>Writes to name + ".set.xml" in the application data folder, beside the single sets.</summary>
        public void Serialize(string name)
        {
            ApplicationData.SerializeXml(this, RuleParameterSet.GetFileName(name, ".set.xml"));
        }

        /// <summary>
        /// Reads what Serialize wrote (from path or else the application data folder), or takes
        /// defaultSet when there is nothing to read; each item's data sources get their rows from
        /// dataTables. Null when there is neither.
        /// </summary>
        public static RuleParameterSetSet Deserialize(string name, string path, DataSet dataTables, Document doc, RuleParameterSetSet defaultSet = null)
        {
            var setSet = RuleParameterSet.Read(typeof(RuleParameterSetSet), RuleParameterSet.GetFileName(name, ".set.xml"), path) as RuleParameterSetSet ?? defaultSet;
            setSet?.Items.ForEach(x => x.SetDataTables(dataTables));
            return setSet;
        }
    }
}
