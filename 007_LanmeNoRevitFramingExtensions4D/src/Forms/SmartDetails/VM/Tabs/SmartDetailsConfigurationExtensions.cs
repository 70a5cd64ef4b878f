/*
 * Looks up the configuration's ElementCategory name in SmartDetailSupportedCategories to get its
 * Revit built-in category, and returns BuiltInCategory.INVALID when the configuration is null.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public static class SmartDetailsConfigurationExtensions
    {
        public static BuiltInCategory GetBuiltInCategoryOfConfiguration(this SmartDetailsConfiguration configuration)
        {
            return configuration != null ? SmartDetailSupportedCategories.GetBuiltInCategoryFromName(configuration.ElementCategory) : BuiltInCategory.INVALID;
        }

    }
}
