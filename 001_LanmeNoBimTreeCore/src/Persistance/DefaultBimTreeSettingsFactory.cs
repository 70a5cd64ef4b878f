/*
 * Gives the settings a BIM tree starts with when none are saved: one configuration, with no grouping
 * and no chosen columns.
 */
using System.Collections.Generic;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Data.Factory.Interfaces;

namespace LanmeNo.BimTreeCore.Persistance
{
    public class DefaultBimTreeSettingsFactory : IFactory<List<BimTreeSettings>>
    {
        public const string DefaultGuid = "4F1B8E2C-6A0D-4C57-9E21-3B7D5A9C0E14";

        /// <summary>
        /// The categories choose the repository the settings are kept in; the default settings are
        /// the same for every set of categories.
        /// </summary>
        public DefaultBimTreeSettingsFactory(IEnumerable<BuiltInCategory> categories)
        {
        }

        public List<BimTreeSettings> Construct()
        {
            return new List<BimTreeSettings>
            {
                new BimTreeSettings
                {
                    ConfigurationName = Localization.GetString("globalCaptionDefault", "Default"),
                    GUID = DefaultGuid
                }
            };
        }
    }
}
