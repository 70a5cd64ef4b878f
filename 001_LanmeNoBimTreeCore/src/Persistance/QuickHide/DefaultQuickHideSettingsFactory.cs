/*
 * Gives the settings a quick-hide tree starts with when none are saved: one configuration showing
 * the given categories, with no grouping.
 */
using System.Collections.Generic;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Data.Factory.Interfaces;

namespace LanmeNo.BimTreeCore.Persistance.QuickHide
{
    /// <summary>
    /// Gives the list of configurations the repository manager falls back on when no quick-hide
    /// settings are saved; each call builds fresh objects.
    /// </summary>
    public class DefaultQuickHideSettingsFactory : IFactory<List<QuickHideSettings>>
    {
        /// <summary>
        /// The default configuration always carries this fixed GUID.
        /// </summary>
        public const string DefaultGuid = "9C3E51A4-2B7F-4D80-A6E3-15F0C8D2B7A9";

        private readonly List<BuiltInCategory> _categories;

        public DefaultQuickHideSettingsFactory(IEnumerable<BuiltInCategory> categories)
        {
            // The categories are copied once here, so later changes to the caller's sequence don't
            // reach the defaults; null gives an empty list.
            _categories = categories == null ? new List<BuiltInCategory>() : new List<BuiltInCategory>(categories);
        }

        public List<QuickHideSettings> Construct()
        {
            // The category list is copied again for each call, so editing one returned
            // configuration leaves the factory and other results unchanged.
            return new List<QuickHideSettings>
            {
                new QuickHideSettings
                {
                    ConfigurationName = Localization.GetString("globalCaptionDefault", "Default"),
                    GUID = DefaultGuid,
                    BuiltInCategories = new List<BuiltInCategory>(_categories)
                }
            };
        }
    }
}
