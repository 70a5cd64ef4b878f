/*
 * What one smart details configuration placed on a host: the configuration as it was applied, its
 * name and GUID, and the details of each of its rules.
 */
using System.Collections.Generic;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class InsertedSmartDetailsByConfig
    {
        public SmartDetailsConfiguration SmartDetailsConfiguration { get; set; }

        public ConfigurationNameAndGuid DetailsConfigurationId { get; set; } = new ConfigurationNameAndGuid();

        public List<InsertedRulesList> InsertedElementsToHost { get; set; } = new List<InsertedRulesList>();

        /// <summary>
        /// The rule placement that holds the detail of the given UniqueId, or null.
        /// </summary>
        public InsertedRulesList GetRuleByInsertedDetail(string detailUniqueId)
        {
            return InsertedElementsToHost.Find(x => x.InsertedElementGUIDS != null && x.InsertedElementGUIDS.Contains(detailUniqueId));
        }
    }
}
